/*
 * Opens server-hosted template pages in WebView Plus dashboard dialogs and tracks each open dialog
 * so it can be destroyed on dismissal or dismissed in bulk. Each Open method queues a transaction
 * that fetches a tokenized URL; its callback builds, configures and registers the dialog. On
 * dismissal, DeleteWebDialog removes and destroys the dialog at once, while a caller's onDismiss
 * runs frameToDelay frames later as a Job. Pausing the application dismisses every tracked dialog.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DeNA.WebViewPlus;
using DeNA.WebViewPlus.Ui;

using TeldaRel;
using TeldaRel.Scene;
using TeldaRel.Transaction;

using Jalraren.Game.Constant;
using Jalraren.Game.Manager;


/// <summary>
/// WebView Plus wrapper
/// </summary>
namespace Jalraren.Lib.Components
{
	public class WebViewManager : Singleton<WebViewManager>
	{

		/// <summary>
		/// A one-shot flag: the next transaction callback to see it set clears it and opens no
		/// dialog.
		/// </summary>
		private bool _isCancel = false;
		public bool IsCancel
		{
			get { return _isCancel; }
			set { _isCancel = value; }
		}

		/// <summary>
		/// The number of frames DelayedFunction waits before a caller's onDismiss runs.
		/// </summary>
		private readonly int frameToDelay = 15;

		private List<WebViewDialog> webViewDialogList = new List<WebViewDialog>();

		public WebViewManager() : base() {}

		public void AddWebDialog(WebViewDialog dialog)
		{
			if (webViewDialogList != null)
			{
				webViewDialogList.Add(dialog);
			}
		}
		public void DeleteWebDialog(WebViewDialog dialog)
		{
			if (webViewDialogList != null && webViewDialogList.Contains(dialog))
			{
				webViewDialogList.Remove(dialog);
				dialog.Destroy();
			}
		}

		public void DismissAllWebViewDialog()
		{
			if (webViewDialogList != null)
			{
				// Walks from the end so that indices stay valid if a dismissal removes its own
				// entry through DeleteWebDialog.
				for (int i = webViewDialogList.Count - 1; i >= 0; --i)
				{
					webViewDialogList[i].Dismiss();
				}
			}
			// iOS端末でWebView Plusのコールバックが呼ばれず、ゴミが残る事があるため削除
			webViewDialogList.Clear();
		}

		// アプリケーションが一時停止になったときに、リスト内のWebviewを破棄する
		private void OnApplicationPause(bool pauseState)
		{
			if (pauseState)
			{
				DismissAllWebViewDialog();
			}
		}

		public void OpenCommonTemplate(string templateName, WebViewDialog.DismissDelegate onDismiss = null)
		{
			TransactionManager.EnqueueAndExec(new SakashoGetCommonTemplateURL(templateName, (txnObj) => {
				// A cancel that arrives while the URL request is in flight drops the result here
				// instead of opening a dialog.
				if (_isCancel == true) {
					_isCancel = false;
					return;
				} 			
				SakashoGetCommonTemplateURL _txnObj = txnObj as SakashoGetCommonTemplateURL;
				if (_txnObj.IsError == true) {
					Singleton<ErrorManager>.Instance.WebViewError();
					return;
				}

				DashboardDialog dialog = new DashboardDialog("DashboardDialog");
				if (onDismiss != null)
				{	
					dialog.OnDismiss += (webview) => {
						// The caller's callback is deferred 15 frames, but the dialog is removed
						// and destroyed immediately within this handler.
						Job delayJob = new Job(DelayedFunction(frameToDelay, () => onDismiss(webview)), "DelayedDismissJob");
						JobManager.Run(delayJob);
						DeleteWebDialog(dialog);
					};
				}
				else
				{
					dialog.OnDismiss += (webview) => DeleteWebDialog(dialog);
				}
				dialog.SetVisibleReloadButton(false);
		    		dialog.SetEnableKeyboard(true);
				dialog.SetLayoutBackgroundColor("#FFFFFFFF");         
				dialog.LoadUrl(_txnObj.UrlWithToken, true, true);
				AddWebDialog(dialog);
			}));
		}

		public void OpenOriginalTemplate(string templateName, WebViewDialog.DismissDelegate onDismiss = null)
		{
			// Same flow as OpenCommonTemplate, but the URL comes from
			// SakashoGetOriginalTemplateURL.
			TransactionManager.EnqueueAndExec(new SakashoGetOriginalTemplateURL(templateName, (txnObj) => {
				if (_isCancel == true) {
					_isCancel = false;
					return;
				}
				SakashoGetOriginalTemplateURL _txnObj = txnObj as SakashoGetOriginalTemplateURL;
				if (_txnObj.IsError == true) {
					Singleton<ErrorManager>.Instance.WebViewError();
					return;
				}

				DashboardDialog dialog = new DashboardDialog("DashboardDialog");
				if (onDismiss != null)
				{
					dialog.OnDismiss += (webview) => {
						Job delayJob = new Job(DelayedFunction(frameToDelay, () => onDismiss(webview)), "DelayedDismissJob");
						JobManager.Run(delayJob);
						DeleteWebDialog(dialog);
					};
				}
				else
				{
					dialog.OnDismiss += (webview) => DeleteWebDialog(dialog);
				}
				dialog.SetVisibleReloadButton(false);
		    		dialog.SetEnableKeyboard(true);
				dialog.SetLayoutBackgroundColor("#FFFFFFFF");         
				dialog.LoadUrl(_txnObj.UrlWithToken, true, true);
				AddWebDialog(dialog);
			}));
		}

		/// <summary>
		/// With frameToDelay at 15, the loop yields 15 times, so Callback runs on the 16th step of
		/// the enumerator.
		/// </summary>
		private IEnumerator DelayedFunction(int frameToDelay, Action Callback)
		{
			while (frameToDelay > 0)
			{
		    		frameToDelay--;
		        yield return null;
		    }

			if (Callback != null) {
				Callback();
			}
		}

	}
}
