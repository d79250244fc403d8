namespace BEHRxGenerator
{
    /// <summary>Text printed centred above a printable.</summary>
    public class Header
    {
        public string Text { get; private set; }

        public Header(string text)
        {
            Text = text;
        }
    }

    /// <summary>Text printed centred below the last printable of a page.</summary>
    public class Footer
    {
        public string Text { get; private set; }

        public Footer(string text)
        {
            Text = text;
        }
    }
}
