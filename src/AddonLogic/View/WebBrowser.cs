/*
 * A .NET form hosting a Windows Forms WebBrowser control that fills its area and shows content
 * chosen by a content type. The content type selects one of three behaviours: navigate to a URL,
 * load raw HTML, or wrap a video address in generated HTML at one of three fixed sizes. Content
 * and options are stored at construction and applied only in InitComponents, after
 * InitializeComponent has created the browser control. Script error suppression stays off unless
 * the caller asks for it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.AddonLogic.View
{
	class WebBrowser : DotNetForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// What this holds depends on _contentType: a URL, a video address or a complete HTML
		/// document.
		/// </summary>
		private readonly string _content;
		private readonly ContentType _contentType;
		private readonly bool _suppressScriptErrors;
		private System.Windows.Forms.WebBrowser webBrowserEmbedded;

		public WebBrowser(string content, ContentType contentType, bool suppressScriptErrors = false)
		{
			_content = content;
			_contentType = contentType;
			_suppressScriptErrors = suppressScriptErrors;
		}

		protected override void InitComponents()
		{
			// Must run first because it creates webBrowserEmbedded, which every following line
			// uses.
			InitializeComponent();

			webBrowserEmbedded.ScriptErrorsSuppressed = _suppressScriptErrors;

			switch (_contentType)
			{
				case ContentType.Url:
					webBrowserEmbedded.Navigate(_content);
					break;
				// The three video cases differ only in size, 255x191, 480x360 and 640x480 pixels;
				// the address appears twice, once per embedding tag, with version and language
				// query text appended, and an empty address leaves the browser blank.
				case ContentType.EmbeddedHelpSidebarYouTubeVideo:
					webBrowserEmbedded.ScrollBarsEnabled = false;
					if (!string.IsNullOrEmpty(_content))
						webBrowserEmbedded.DocumentText = "<html><body leftmargin=\"0\" topmargin=\"0\" marginwidth=\"0\" marginheight=\"0\"><object width=\"255\" height=\"191\"><param name=\"movie\" value=\"" + _content + "?version=3&amp;hl=en_GB\"></param><param name=\"allowFullScreen\" value=\"true\"></param><param name=\"allowscriptaccess\" value=\"always\"></param><embed src=\"" + _content + "?version=3&amp;hl=en_GB\" type=\"application/x-shockwave-flash\" width=\"255\" height=\"191\" allowscriptaccess=\"always\" allowfullscreen=\"true\"></embed></object></body></html>";
					break;
				case ContentType.EmbeddedYouTubeVideoSmall:
					webBrowserEmbedded.ScrollBarsEnabled = false;
					if (!string.IsNullOrEmpty(_content))
						webBrowserEmbedded.DocumentText = "<html><body leftmargin=\"0\" topmargin=\"0\" marginwidth=\"0\" marginheight=\"0\"><object width=\"480\" height=\"360\"><param name=\"movie\" value=\"" + _content + "?version=3&amp;hl=en_GB\"></param><param name=\"allowFullScreen\" value=\"true\"></param><param name=\"allowscriptaccess\" value=\"always\"></param><embed src=\"" + _content + "?version=3&amp;hl=en_GB\" type=\"application/x-shockwave-flash\" width=\"480\" height=\"360\" allowscriptaccess=\"always\" allowfullscreen=\"true\"></embed></object></body></html>";
					break;
				case ContentType.EmbeddedYouTubeVideoMedium:
					webBrowserEmbedded.ScrollBarsEnabled = false;
					if (!string.IsNullOrEmpty(_content))
						webBrowserEmbedded.DocumentText = "<html><body leftmargin=\"0\" topmargin=\"0\" marginwidth=\"0\" marginheight=\"0\"><object width=\"640\" height=\"480\"><param name=\"movie\" value=\"" + _content + "?version=3&amp;hl=en_GB\"></param><param name=\"allowFullScreen\" value=\"true\"></param><param name=\"allowscriptaccess\" value=\"always\"></param><embed src=\"" + _content + "?version=3&amp;hl=en_GB\" type=\"application/x-shockwave-flash\" width=\"640\" height=\"480\" allowscriptaccess=\"always\" allowfullscreen=\"true\"></embed></object></body></html>";
					break;
				case ContentType.RawHtml:
					// Raw HTML is loaded as is, with scroll bars left at their default.
					webBrowserEmbedded.DocumentText = _content;
					break;
				default:
					// Any content type without a case above throws.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base class handles the rest.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.webBrowserEmbedded = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowserEmbedded
			// 
			this.webBrowserEmbedded.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowserEmbedded.Location = new System.Drawing.Point(0, 0);
			this.webBrowserEmbedded.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowserEmbedded.Name = "webBrowserEmbedded";
			this.webBrowserEmbedded.Size = new System.Drawing.Size(857, 643);
			this.webBrowserEmbedded.TabIndex = 0;
			// 
			// WebBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.webBrowserEmbedded);
			this.Name = "WebBrowser";
			this.Size = new System.Drawing.Size(857, 643);
			this.ResumeLayout(false);
		}
		#endregion

		
	
	}
}
