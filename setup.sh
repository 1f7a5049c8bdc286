apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libgdiplus xvfb xauth postgresql
service postgresql start
su postgres -c "psql -c \"ALTER USER postgres PASSWORD 'postgres'\"; createdb backend; psql -d backend" < src/schema.sql
