CREATE TABLE categories
(
    categoryid serial PRIMARY KEY,
    categoryname varchar(15),
    description text
);
