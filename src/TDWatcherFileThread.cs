using System;
using System.Threading;
using System.Windows.Forms;

using System.IO;
using TDDraw;
using TDMedia;
using IOSystem;


namespace TDDrawUser
{
	///<summary>
	///File Watcher Start
	///</summary>
	///<param name="UseWatcher">Watcher Use</param>
	///<param name="Path">File Path</param>
	public class TDWatcherFileStart
	{
		//0
		//Use
		public bool UseWatcher
		{
			get;
			set;
		}
		//1
		//Path
		public string Path
		{
			get;
			set;
		}

		///<summary>
		///File Watcher Start
		///</summary>
		///<param name="UseWatcher">Watcher Use</param>
		///<param name="Path">File Path</param>
		public TDWatcherFileStart(bool UseWatcher,string Path)
		{
			this.UseWatcher = UseWatcher;
			this.Path = Path;
		}
	}

	///<summary>
	///File Watcher Result
	///</summary>
	public class TDWatcherFileResult
	{
		//0
		//State
		public bool IsReady
		{
			get;
			set;
		}
		//0.1
		//State - Read Only
		public bool IsReadOnly
		{
			get;
			set;
		}
		//0.2
		//State - Directory Path
		public string DirectoryPath
		{
			get;
			set;
		}
		//0.3
		//State - Volume Type
		public IOSystemVolumeType VolumeType
		{
			get;
			set;
		}
		//1
		//Error
		public IOWatcherError Error
		{
			get;
			set;
		}
		///<summary>
		///File Watcher Result
		///</summary>
		public TDWatcherFileResult()
		{
		}
		///<summary>
		///File Watcher Result
		///</summary>
		///<param name="Error">Watcher Error</param>
		public TDWatcherFileResult(IOWatcherError Error)
		{
			this.IsReady = true;
			this.Error = Error;
		}
		///<summary>
		///File Watcher Result
		///</summary>
		///<param name="ReadOnly">Read Only</param>
		///<param name="VolumeType">Volume Type</param>
		///<param name="DirectoryPath">Directory Path</param>
		public TDWatcherFileResult(bool ReadOnly,IOSystemVolumeType VolumeType,string DirectoryPath)
		{
			this.IsReady = true;
			this.IsReadOnly = ReadOnly;
			this.VolumeType = VolumeType;
			this.DirectoryPath = DirectoryPath;
		}
	}

	///<summary>
	///File Watcher Thread
	///</summary>
	public class TDWatcherFileThread:TDThread,IIOWatcherMessage
	{
		//Timeout
		private uint MyTimeOut;
		//Max Count
		private int MyMaxCount;
		//Watcher
		private IOWatcher MyWatcher;
		//Flags
		private IOSystemChangeFlags MyFlags;
		//Work File Watcher
		private bool MyUseWatcher;

		//Work File Watcher
		public bool UseWatcher
		{
			get
			{
				return MyUseWatcher;
			}
		}

		///<summary>
		///File Watcher Thread
		///</summary>
		///<param name="Flags">Notify Change Events</param>
		///<param name="MaxCount">Notify Max Count</param>
		///<param name="TimeOut">WaitForSingleObject TimeOut</param>
		public TDWatcherFileThread(IOSystemChangeFlags Flags, int MaxCount, uint TimeOut)
		{
			// A zero timeout is treated as wait forever, so the value passed on is never zero.
			if (TimeOut == 0)
				TimeOut = uint.MaxValue;
			// At least one change is counted before a notify is sent.
			if (MaxCount < 1)
				MaxCount = 1;
			MyWatcher = new IOWatcher(65536);
			MyFlags = Flags;
			MyMaxCount = MaxCount;
			MyTimeOut = TimeOut;
		}
		protected override void OnThreadWork()
		{
			// ThreadObject comes in as the start request and goes out as the result, so it is
			// replaced only on the paths below.
			TDWatcherFileStart MyStart = (TDWatcherFileStart)ThreadObject;
			MyUseWatcher = MyStart.UseWatcher;
			if (MyUseWatcher == true)
			{
				IOWatcherError MyError=MyWatcher.RunNotify(false, MyStart.Path, MyFlags, this, MyMaxCount, MyTimeOut);
				// A result is stored only while still running, so a stop leaves ThreadObject as
				// the start request.
				if (StateRun == true)
					ThreadObject = new TDWatcherFileResult(MyError);
				return;
			}
			if (IOVolume.IsReady(MyStart.Path) == false)
			{
				// The default result keeps IsReady false, which marks a drive that was not ready.
				ThreadObject = new TDWatcherFileResult();
				return;
			}
			// When the thread was stopped after the drive check, ThreadObject keeps the start
			// request.
			if (StateRun != true)
				return;
			string MyPath = null;
			switch (IODirectory.GetSystemType(MyStart.Path))
			{
				case IOSystemType.None:
					// A path that is no volume, directory or file gives the not-ready result.
					ThreadObject = new TDWatcherFileResult();
					return;
				case IOSystemType.Volume:
					MyPath = IOVolume.GetPathRootWithSeparator(MyStart.Path);
					break;
				case IOSystemType.Directory:
					MyPath = IODirectory.GetPathWithSeparator(MyStart.Path);
					break;
				case IOSystemType.File:
					MyPath = IOFile.GetDirectoryNameWithSeparator(MyStart.Path);
					break;
			}
			// The volume type is taken from the derived folder path, while the read-only check
			// below uses the path as given.
			IOSystemVolumeType MyType = IOVolume.GetTypeFrom(MyPath);
			if (IOVolume.IsReadOnly(MyStart.Path) == true)
				ThreadObject = new TDWatcherFileResult(true,MyType,MyPath);
			else
				ThreadObject = new TDWatcherFileResult(false,MyType,MyPath);
		}

		///<summary>
		///Exit Stop
		///</summary>
		public void ExitStop()
		{
			if (StateRun == false)
				return;
			if (MyUseWatcher == true)
			{
				// The exit signal is set before waiting so the running notify loop can return, and
				// reset after so the watcher can be run again.
				MyWatcher.ExitSet();
				StopWait();
				MyWatcher.ExitReset();
				MyUseWatcher = false;
			}
			else
				Stop();
		}
		///<summary>
		///Exit Close
		///</summary>
		public void ExitClose()
		{
			// The exit signal is set first so a running watch can end before the thread closes.
			MyWatcher.ExitSet();
			Close();
		}

		//Message Changed - Strong Thread
		public void IOWatcherMessageChanged(object Object)
		{
		}
		//Message Notify - Strong Thread
		public void IOWatcherMessageNotify(int Count)
		{
			// Runs on the watcher thread and passes the change count on through Update.
			Update(Count);
		}
	}
}
