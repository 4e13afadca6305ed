using System.Windows;
using static GarmeLin.Icons.FontIcon;

namespace GarmeLin.Workspace
{
    public class DialogManager
    {
        public static DialogManager Instance { get; } = new DialogManager();

        /// <summary>
        /// Shows the dialog without waiting for it and returns it, so the caller attaches the button
        /// events afterwards. A null message or button text shows none.
        /// </summary>
        public CustomDialog ShowCustomDialog(string title, string message, string buttonLeftName, string buttonRightName,
            object content, Window owner, double width)
        {
            var dialog = new CustomDialog(title, message, buttonLeftName, buttonRightName, content)
            {
                Owner = owner,
                Width = width
            };
            dialog.Show();
            return dialog;
        }

        public void ShowNotificationToast(NotificationToast.NotificationType type, string header, string message, FontIconType icon)
        {
            new NotificationToast(type, header, message, icon).Show();
        }
    }
}
