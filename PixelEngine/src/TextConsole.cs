/*
 * Keeps the most recent NumLines lines as a vertical stack of TextBlocks. When full, AddLine
 * recycles the oldest block, moves it to the end and flags the UI for relayout. Example: with
 * NumLines 3 holding a, b, c, adding d reuses a's block and leaves b, c, d.
 */
namespace PixelEngine
{
    public class TextConsole : VerticalStack
    {
        int numLines = 5;

        public int NumLines
        {
            get { return numLines; }
            set 
            { 
                numLines = value;
                UpdateLines();
            }
        }

        public PixFont Font { get; set; }

        public TextConsole()
        {
            NumLines = 5;
        }

        /// <summary>
        /// The oldest lines are trimmed from the front. This does not set NeedLayoutUpdate.
        /// </summary>
        private void UpdateLines()
        {
            while (Children.Count > numLines)
            {
                Children.RemoveAt(0);
            }
        }

        public void AddLine(string text)
        {
            TextBlock block = null;

            // With NumLines 0 or less, the first line creates a block and every later line
            // recycles it, so one line stays visible.
            if (Children.Count > 0 && Children.Count >= numLines)
            {
                // The cast assumes every child is a TextBlock.
                block = (TextBlock)Children[0];
                Children.RemoveAt(0);
            }
            else
            {
                block = new TextBlock();
                // Font applies only to newly created blocks. Recycled blocks keep the font they
                // were created with.
                block.Font = Font;
            }
            
            block.Text = text;
            Children.Add(block);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
