/*
 * Takes a reference text from the user, then uploads every saved profiling snapshot plus an
 * environment info file to a fixed FTP server on a background task. The Upload button checks the
 * reference, starts UploadFilesToFtp and closes the form at once. The upload therefore continues
 * after the form is gone and reports only through the status bar and message boxes. Files go into
 * a folder named after the installation id, with a subfolder made from the reference. The nested
 * FtpClient issues one FtpWebRequest per operation and builds each URI from the host, its current
 * directory and the target name.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.AddonLogic.View
{
	/// <summary>
	/// Form to upload snapshots automatically to the vendor's FTP server
	/// </summary>
	[B1Form(FormType, B1EventTypes.ItemPressed)]
	internal class UploadShapshotForm : ModuleFormAdapterEx
	{
		public const string FormType = "BOY_SBO_USSF";
		const string FtpServer = "ftp.vendor.example";
		const string FtpUser = "snapshot-uploader";
		private const string FtpPassword = "<FTP_PASSWORD>";

		#region Uids
		private struct Button
		{
			public const string Upload = "BOY_B1";
		}

		private struct EditText
		{
			public const string Reference = "BOY_E1";
		}

		private struct StaticText
		{
			public const string Text1 = "BOY_S1";
			public const string Text2 = "BOY_S2";
			public const string Text3 = "BOY_S3";
		}

		private struct Userdatasource
		{
			public const string Reference = "BOY_U1";
		}
		#endregion
	
		#region Implementation
		/// <summary>
		/// Creates the form
		/// </summary>
		private UploadShapshotForm()
			: base(SboTranslation.UploadProfilingSnapshot + Addon.AddonData.AddonHumanName, BoFormBorderStyle.fbs_Sizable, 500, 150)
		{
			InitializeComponents(DesignForm);
			Centrer();
			// Focus goes to the reference field so the user can type immediately.
			EditTexts[EditText.Reference].Focus();
		}
		#endregion

		#region Events
		/// <summary>
		/// Handle form clicks
		/// </summary>
		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			// Handle clicks
			if (pVal.IsItemPressed(Button.Upload))
			{
				string reference = UserDatasources[Userdatasource.Reference].ValueAsString;
				// An empty reference blocks the upload and the form stays open.
				if (string.IsNullOrEmpty(reference))
					Notification.MessageBox(SboTranslation.PleaseSpecifyATicketNumber);
				else
				{
					// This message box appears before the background task is started.
					Notification.MessageBox(SboTranslation.UploadIsStartingPleaseDoNotCloseSap);
					UploadFilesToFtp(reference);
					// The form closes right after the task starts; the task uses only static
					// members and its own client, not this form.
					Close();
				}
			}
		}
		#endregion

		#region Command
		private static void UploadFilesToFtp(string refrence)
		{
			
			// Runs on a thread pool task; every exception inside is caught by the outer handler,
			// so none escapes the task.
			Task.Factory.StartNew(() =>
			{
				try
				{
					Notification.StatusbarWarning(SboTranslation.PerformanceSnapshotUploadStarting);

					// Create client
					FtpClient client = new FtpClient(FtpServer, FtpUser, FtpPassword, true);

					// Set folder and create it (removing bad characters for foldername
					string targetFolder = Addon.CurrentInstallationId + "/" + Path.GetInvalidFileNameChars().Aggregate(refrence, (current, c) => current.Replace(c.ToString(), "_")).Replace("#", "_");

					// The reference was turned into a folder name by replacing each invalid file
					// name character and '#' with '_', so reference "A/B#1" under installation 7
					// gives "7/A_B_1". The parent folder is created before the subfolder, and each
					// failure is only logged because the folder may already exist.
					try
					{
						client.MakeDirectory(Addon.CurrentInstallationId + "");
					}
					catch (Exception ex)
					{
						Log.WriteDefaultLogEntry("Error creating ftp folder " + ex + " | " + Addon.CurrentInstallationId);
						//Folder could not be created (perhaps it alredy exits)
					}

					try
					{
						client.MakeDirectory(targetFolder);
					}
					catch (Exception ex)
					{
						Log.WriteDefaultLogEntry("Error creating ftp folder " + ex + " | " + targetFolder);
						//Folder could not be created (perhaps it alredy exits)
					}

					// Later uploads given a bare file name land in this folder; the setter
					// requires the leading slash added here.
					client.CurrentDirectory = "/" + targetFolder;

					// Get enviorment and start upload
					ProfilingController profilingController = ProfilingController.Instance;

					var snapshots = profilingController.GetAllSavedSnapshots();
					foreach (var snapshot in snapshots)
					{
						Notification.StatusbarWarning(SboTranslation.PerformanceSnapshotUpload + Path.GetFileName(snapshot));
						// A snapshot is deleted only after its upload returns, so a failed upload
						// leaves it on disk and jumps to the outer catch, skipping the rest.
						client.Upload(snapshot, Path.GetFileName(snapshot));

						// Delete file
						File.Delete(snapshot);
					}

					// Errors while saving or uploading the info file are ignored so they do not
					// prevent the success message.
					try
					{
						// Save enviroment information
						var infoFilename = profilingController.SaveEnviromentInformationToFile();
						// Always uploaded under the fixed name Info.txt in the same folder.
						client.Upload(infoFilename, "Info.txt");

						// Delete file
						File.Delete(infoFilename);
					}
					catch
					{
					}

					Notification.MessageBox(SboTranslation.PerformanceSnapshotUploadDone);
					Notification.StatusbarClear();

					// Detach from process
					profilingController.DetachFromProcess();
				}
				catch (Exception ex)
				{
					Log.WriteDefaultLogEntry("Could not upload performance snapshots: " + ex);
					// On any failure not handled above, the user is told and a help page with
					// manual instructions is launched.
					Notification.MessageBox("Could not upload snapshots automatically. Press Ok to learn how to send the snapshots manually.");
					ExternalLauncher.Run("https://www.vendor.example/Link/UploadSnapshots/");
				}
			});
		}
		#endregion

		#region Form Design
		/// <summary>
		/// Design the form
		/// </summary>
		private void DesignForm()
		{
			// Add datasources
			UserDatasources.Add(Userdatasource.Reference, BoDataType.dt_SHORT_TEXT, 30);

			// Headers and free text
			B1StaticText header1 = StaticTexts.Add(StaticText.Text1, SboTranslation.ThisWillUploadThePerformanceSnapshot, 500);
			B1StaticText header2 = StaticTexts.Add(StaticText.Text2, SboTranslation.TheUploadProcessMayTakeSeveralMinuttes, 500);
			B1StaticText header3 = StaticTexts.Add(StaticText.Text3, SboTranslation.PleaseSpecifyATicketNumberReferenceBelow, 500);

			// Edittext
			B1EditText editText = EditTexts.Add(EditText.Reference, SboTranslation.References, Userdatasource.Reference, ClientWidth - 10);
			editText.Height = 20;
			editText.FontSize = 14;

			// Place items
			header1.Move(5, 5);
			// The header texts are stacked under the first one before the edit field is placed
			// below the last.
			PlaceItems(1, false, header1, header2, header3);
			header3.Move(0, 5);
			editText.PlaceBelow(header3);

			// Buttons
			SupportedModes = BoAutoFormMode.afm_Add;
			// The Upload button takes the OK position, with Cancel beside it.
			Buttons.AddOk(Button.Upload, SboTranslation.Upload);
			Buttons.AddCancel();
		}
		#endregion

		#region Form window logic
		/// <summary>
		/// Opens the form.
		/// </summary>
		public static UploadShapshotForm OpenForm()
		{
			return new UploadShapshotForm();
		}
		#endregion

		#region FTP
		/// <summary>
		/// FTP Client
		/// </summary>
		private class FtpClient
		{
			public FtpClient(string hostname, string username, string password, bool usePassive)
			{
				_hostname = hostname;
				_username = username;
				Password = password;
				_usePassive = usePassive;
			}

			public void Upload(string localFilename, string targetFilename)
			{
				// Checks up front so a missing file fails with its name instead of an I/O error
				// from opening it.
				if (!File.Exists(localFilename))
					throw new ApplicationException("File " + localFilename + " not found");
				var fileInfo = new FileInfo(localFilename);
				Upload(fileInfo, targetFilename);
			}

			private void Upload(FileInfo fileInfo, string targetFilename)
			{
				string target;
				// An empty target name uses the local file name in the current directory, a name
				// containing '/' is treated as a path and given a leading slash, and any other
				// name is appended to the current directory; e.g. current "/7/A_B_1" with
				// "Info.txt" gives "/7/A_B_1/Info.txt".
				if (string.IsNullOrEmpty(targetFilename))
					target = CurrentDirectory + fileInfo.Name;
				else if (targetFilename.Contains("/"))
					target = AdjustDir(targetFilename);
				else
					target = CurrentDirectory + targetFilename;

				string URI = Hostname + target;
				FtpWebRequest ftp = GetRequest(URI);

				//
				// Probably don't need these, but anyway..Binary is default transfer type.
				//
				ftp.Method = WebRequestMethods.Ftp.UploadFile;
				ftp.UseBinary = true;

				// The request is told the exact file size before the body is streamed.
				ftp.ContentLength = fileInfo.Length;
				const int buffLength = 2048;
				byte[] buff = new byte[buffLength];

				using (FileStream fs = fileInfo.OpenRead())
				{
					try
					{
						using (var stream = ftp.GetRequestStream())
						{
							int contentLen;
							do
							{
								// Copies in 2048-byte chunks; the loop ends after the first read
								// that returns less than a full buffer, including a zero-byte read
								// at end of file.
								contentLen = fs.Read(buff, 0, buffLength);
								stream.Write(buff, 0, contentLen);
							} while (contentLen >= buffLength);

							stream.Close();
						}
					}
					finally
					{
						fs.Close();
					}
				}
			}

			private FtpWebRequest GetRequest(string URI)
			{
				FtpWebRequest result = (FtpWebRequest)WebRequest.Create(URI);


				// Username falls back to "anonymous" when the configured name is empty.
				result.Credentials = new NetworkCredential(this.Username, this.Password);

				result.EnableSsl = false;

				// UsePassive reads the same field, so this yields the constructor's flag.
				result.UsePassive = UsePassive || _usePassive;

				return result;
			}

			public void MakeDirectory(string dirpath)
			{
				var URL = Hostname + AdjustDir(dirpath);
				var ftp = GetRequest(URL);
				ftp.Method = WebRequestMethods.Ftp.MakeDirectory;

				// The response body is read and discarded; GetResponse sends the request and
				// throws on an error reply, which the callers catch.
				GetStringResponse(ftp);
			}

			private string GetStringResponse(FtpWebRequest ftp)
			{
				string result;
				using (var response = (FtpWebResponse)ftp.GetResponse())
				{
					using (var responseStream = response.GetResponseStream())
					{
						// The response text is decoded as ISO-8859-1.
						using (var reader = new StreamReader(responseStream, Encoding.GetEncoding("ISO-8859-1")))
						{
							result = reader.ReadToEnd();
							reader.Close();
						}
						responseStream.Close();
					}

					response.Close();
				}

				return result;
			}

			private readonly string _hostname;
			private readonly string _username;
			private readonly bool _usePassive;
			private string _currentDirectory = "/";

			/// <summary>
			/// Ensures a leading slash: "a/b" becomes "/a/b", while "/a" is unchanged.
			/// </summary>
			private string AdjustDir(string path)
			{
				return ((path.StartsWith("/")) ? "" : "/") + path;
			}

			private string Hostname => (_hostname.StartsWith("ftp://")) ? _hostname : "ftp://" + _hostname;
			private string Username => (_username == "") ? "anonymous" : _username;

			private string Password { get; }

			public string CurrentDirectory
			{
				private get
				{
					// Always returns the directory with a trailing slash, e.g. "/7/A" reads back
					// as "/7/A/", so file names can be appended directly.
					return (_currentDirectory + ((_currentDirectory.EndsWith("/")) ? "" : "/"));
				}
				set
				{
					// Only absolute paths are accepted; anything else throws before the stored
					// value changes.
					if (!value.StartsWith("/"))
					{
						throw new ApplicationException("Directory should start with /");
					}
					_currentDirectory = value;
				}
			}

			private bool UsePassive => _usePassive;
		}
		#endregion
	}
}
