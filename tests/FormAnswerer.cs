using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace r2Atalasoft.Tests
{
    /// <summary>
    /// While it lives, hands each form that opens on this thread to answer (by default, closes it)
    /// and records its caption, and a message box's text, so message boxes and dialogs do not
    /// block a test.
    /// </summary>
    sealed class FormAnswerer : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };

        public List<string> Captions { get; } = new List<string>();
        public List<string> Messages { get; } = new List<string>();

        public FormAnswerer(Action<Form> answer = null)
        {
            _timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    Captions.Add(form.Text);
                    // Mono's message box keeps its text in this field.
                    object message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                    if (message != null)
                        Messages.Add((string)message);
                    (answer ?? (f => f.Close()))(form);
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
