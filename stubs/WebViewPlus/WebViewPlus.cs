// Stand-in for DeNA WebView Plus (in-app web view): loading a page writes its URL to the output; the host dismisses open dialogs.
using System.Collections.Generic;
using UnityEngine;

namespace DeNA.WebViewPlus
{
    public class WebViewDialog
    {
        public delegate void DismissDelegate(WebViewDialog webView);

        private static readonly List<WebViewDialog> _openDialogs = new List<WebViewDialog>();

        public event DismissDelegate OnDismiss;

        /// <summary>Host: closes every open dialog as the user would, raising OnDismiss.</summary>
        public static void DismissAll()
        {
            foreach (var dialog in _openDialogs.ToArray())
            {
                dialog.Dismiss();
            }
        }

        protected void Open()
        {
            _openDialogs.Add(this);
        }

        public void Dismiss()
        {
            if (_openDialogs.Remove(this))
            {
                OnDismiss?.Invoke(this);
            }
        }

        public void Destroy()
        {
            _openDialogs.Remove(this);
        }
    }
}

namespace DeNA.WebViewPlus.Ui
{
    public class DashboardDialog : WebViewDialog
    {
        public DashboardDialog(string name) { }

        // The look of the dialog: nothing to show here.
        public void SetVisibleReloadButton(bool visible) { }
        public void SetEnableKeyboard(bool enable) { }
        public void SetLayoutBackgroundColor(string colorHex) { }

        public void LoadUrl(string url, bool b1, bool b2)
        {
            EngineHost.Output.WriteLine("[webview] " + url);
            Open();
        }
    }
}
