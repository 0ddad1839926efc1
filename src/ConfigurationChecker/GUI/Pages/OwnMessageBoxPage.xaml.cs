/*
 * Content page of the custom message box: a text block plus a row of buttons built from a
 * MessageBoxButton value. Show creates the page, sets the text and adds the buttons. Each button
 * writes its MessageBoxResult into the owning window, which must be an OwnMessageBoxWindow, and
 * closes it through SetDialogResult(true).
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ConfigurationChecker.GUI.Pages
{
    public partial class OwnMessageBoxPage : Page
    {
        public Window ParentWindow { get; set; }

        public OwnMessageBoxPage(Window parentWindow)
        {
            InitializeComponent();
            ParentWindow = parentWindow;
        }

        /// <summary>
        /// Buttons are added left to right in the listed order. Only the Cancel button is flagged
        /// IsCancel, so Esc triggers it. Any value not listed throws ArgumentException.
        /// </summary>
        private void AddButtons(MessageBoxButton buttons)
        {
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    AddButton("OK", MessageBoxResult.OK);
                    break;
                case MessageBoxButton.OKCancel:
                    AddButton("OK", MessageBoxResult.OK);
                    AddButton("Отмена", MessageBoxResult.Cancel, true);
                    break;
                case MessageBoxButton.YesNo:
                    AddButton("Да", MessageBoxResult.Yes);
                    AddButton("Нет", MessageBoxResult.No);
                    break;
                case MessageBoxButton.YesNoCancel:
                    AddButton("Да", MessageBoxResult.Yes);
                    AddButton("Нет", MessageBoxResult.No);
                    AddButton("Отмена", MessageBoxResult.Cancel, true);
                    break;
                default:
                    throw new ArgumentException(@"Unknown buttons value", nameof(buttons));
            }
        }

        private void AddButton(string text, MessageBoxResult result, bool isCancel = false)
        {
            var button = new Button
            {
                Content = text,
                IsCancel = isCancel
            };
            // The lambda captures this button's result. The dialog result is true even for No or
            // Cancel, so callers read the choice from Result. The casts throw if ParentWindow is
            // not an OwnMessageBoxWindow.
            button.Click += (o, args) =>
            {
                ((Windows.OwnMessageBoxWindow) ParentWindow).Result = result;
                ((Windows.OwnMessageBoxWindow) ParentWindow).SetDialogResult(true);
            };
            ButtonContainer.Children.Add(button);
        }

        public bool DialogResult { get; set; }

        public static OwnMessageBoxPage Show(string message, MessageBoxButton buttons, Window parentWindow)
        {
            var page = new OwnMessageBoxPage(parentWindow)
            {
                MessageContainer = { Text = message }
            };
            page.AddButtons(buttons);
            return page;
        }
    }
}
