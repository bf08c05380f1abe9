// Stand-in for Word's mail editor: a document whose body is one string of paragraphs, each ended
// by "\r" as in Word, with ranges over it and a caret. The add-in reaches it only late bound.
namespace OutlookStandIn
{
    public sealed class WordDocument
    {
        /// <summary>
        /// Always ends with the document's last paragraph mark.
        /// </summary>
        public WordDocument(string body = "")
        {
            Text = body + "\r";
        }

        public string Text { get; private set; }

        public int Caret { get; internal set; }

        public WordRange Content => new WordRange(this, 0, Text.Length);

        public WordRange Range(int Start, int End)
        {
            return new WordRange(this, Start, End);
        }

        /// <summary>
        /// Replaces the text from start to end; the caret moves with the text behind it.
        /// </summary>
        internal void Replace(int start, int end, string text)
        {
            Text = Text.Substring(0, start) + text + Text.Substring(end);
            if (Caret >= end)
            {
                Caret += text.Length - (end - start);
            }
            else if (Caret > start)
            {
                Caret = start;
            }
        }
    }

    public sealed class WordRange
    {
        private readonly WordDocument _document;

        internal WordRange(WordDocument document, int start, int end)
        {
            _document = document;
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public string Text => _document.Text.Substring(Start, End - Start);

        public void Delete()
        {
            _document.Replace(Start, End, string.Empty);
            End = Start;
        }

        /// <summary>
        /// The range grows over the inserted text.
        /// </summary>
        public void InsertBefore(string text)
        {
            _document.Replace(Start, Start, text);
            End += text.Length;
        }

        /// <summary>
        /// Puts the caret at the range's start.
        /// </summary>
        public void Select()
        {
            _document.Caret = Start;
        }
    }
}
