namespace BSM
{
    /// <summary>
    /// A message from BsmApp to the UI thread, passed as the user state of ReportProgress;
    /// Display says whether the UI shows it as a balloon.
    /// </summary>
    public class BsmMessage
    {
        private string jobTitle;
        private string title;
        private string text;
        private BsmMessageTypes messageType;
        private bool display;

        public BsmMessage(BsmMessageTypes messageType)
            : this("", "", "", messageType)
        {
        }

        public BsmMessage(string jobTitle, string title, string text, BsmMessageTypes messageType)
        {
            this.jobTitle = jobTitle;
            this.title = title;
            this.text = text;
            this.messageType = messageType;
            this.display = false;
        }

        public BsmMessageTypes MessageType
        {
            get { return messageType; }
        }

        public string Title
        {
            get { return title; }
        }

        public string Text
        {
            get { return text; }
        }

        public bool Display
        {
            get { return display; }
            set { display = value; }
        }
    }
}
