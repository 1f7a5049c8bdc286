namespace PsgIntl
{
    public enum Intl
    {
        Category,
        Description
    }

    public static class English
    {
        public static readonly string[] Texts = { "Category", "Description" };
    }
}
