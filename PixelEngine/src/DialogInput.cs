/*
 * A plain settable record: a button name and text, two flags, and an Action to run.
 */
using System;

namespace PixelEngine
{
    public class DialogInput
    {
        public string ButtonName { get; set; }
        public string Text { get; set; }
        public bool CloseOnInput { get; set; }
        public bool WaitForRelease { get; set; }
        public Action Action { get; set; }
    }//End class DialogInput
}
