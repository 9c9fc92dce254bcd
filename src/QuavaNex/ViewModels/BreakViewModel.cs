/*
 * Holds the settings for two reminders, break and resume, and moves them between bound properties
 * and one settings key under HKEY_CURRENT_USER. Each reminder has an enable flag, a minutes value
 * kept as text, visual and audio alert flags and a sound file. The constructor fills a sound list
 * shared by both reminders with bare .wav names from the Windows media folder. LoadData then
 * overwrites properties from stored values, adding any stored sound not yet listed, and
 * SaveChanges writes them back and posts a message through Helper. The browse methods append
 * picked full paths to the same list, and the play methods preview a selection on one MediaPlayer,
 * guarded by a busy flag until the media ends or fails.
 */
namespace QuavaNex.ViewModels
{
    using Base;
    using Rentador.Logger;
    using Helper;
    using Microsoft.Win32;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows.Media;

    /// <summary>
    /// Every public setter follows one pattern: it acts only when the value differs, then raises
    /// the settings-changed event and then the property notice, so assigning the current value is
    /// silent. ReminderSongs is the one exception.
    /// </summary>
    public sealed class BreakViewModel : BaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// One player serves both previews. Its MediaEnded and MediaFailed handler clears the busy
        /// flag and both playing flags together.
        /// </summary>
        private readonly MediaPlayer _mediaPlayer;

        /// <summary>
        /// Positions in ReminderSongs for each reminder. Both start at 0, the first listed sound,
        /// and a browse that appends a file moves the matching one to the new last index.
        /// </summary>
        private int _selectedIndexBreakReminder;
        private int _selectedIndexResumeReminder;

        /// <summary>
        /// Can mix bare names found in the media folder, full paths picked through the browse
        /// dialog and stored values that LoadData did not find listed.
        /// </summary>
        private ObservableCollection<string> _reminderSongs = new ObservableCollection<string>();

        /// <summary>
        /// Reminders and audio alerts start off, and visual alerts start on, until LoadData finds
        /// stored values.
        /// </summary>
        private bool _breakReminder;
        private bool _resumeReminder;
        private bool _breakReminderAudioAlert;
        private bool _resumeReminderAudioAlert;

        private bool _canBreakReminder;
        private bool _isBreakReminderPlaying;
        private bool _isResumeReminderPlaying;

        private bool _playerIsBusy;

        private bool _breakReminderVisualAlert = true;
        private bool _resumeReminderVisualAlert = true;

        /// <summary>
        /// A bare name like this resolves under the system root's media folder when played. A full
        /// path is played as it is, because Path.Combine keeps a rooted last part.
        /// </summary>
        private string _selectedItemBreakReminder = "notify.wav";
        private string _selectedItemResumeReminder = "notify.wav";
        /// <summary>
        /// Minutes are kept as text, 30 and 3 by default, and SaveChanges writes them unchanged
        /// except that an empty text is saved as 0.
        /// </summary>
        private string _breakReminderMinutes = 30.ToString();
        private string _resumeReminderMinutes = 3.ToString();

        #endregion

        #region Constructor

        public BreakViewModel()
        {
            this.DisplayName = "Break";
            // The handlers are attached once here, so every preview started later reports its end
            // or failure to MediaPlayerStop.
            this._mediaPlayer = new MediaPlayer();
            this._mediaPlayer.MediaEnded += this.MediaPlayerStop;
            this._mediaPlayer.MediaFailed += this.MediaPlayerStop;

            // Runs after the handlers are attached and before any LoadData, so stored sound names
            // can be checked against the listed media files.
            this.SetAudioAlertsValues();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Set together with one of the playing flags by the play methods and cleared only in
        /// MediaPlayerStop; like the other setters it also raises the settings-changed event.
        /// </summary>
        public bool PlayerIsBusy
        {
            get
            {
                return this._playerIsBusy;
            }

            set
            {
                if (value != this._playerIsBusy)
                {
                    this._playerIsBusy = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.PlayerIsBusy);
                }
            }
        }

        public bool IsResumeReminderPlaying
        {
            get
            {
                return this._isResumeReminderPlaying;
            }

            set
            {
                if (value != this._isResumeReminderPlaying)
                {
                    this._isResumeReminderPlaying = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.IsResumeReminderPlaying);
                }
            }
        }

        public bool IsBreakReminderPlaying
        {
            get
            {
                return this._isBreakReminderPlaying;
            }

            set
            {
                if (value != this._isBreakReminderPlaying)
                {
                    this._isBreakReminderPlaying = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.IsBreakReminderPlaying);
                }
            }
        }

        public bool CanBreakReminder
        {
            get
            {
                return this._canBreakReminder;
            }

            set
            {
                if (value != this._canBreakReminder)
                {
                    this._canBreakReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.CanBreakReminder);
                }
            }
        }

        public string SelectedItemResumeReminder
        {
            get
            {
                return this._selectedItemResumeReminder;
            }

            set
            {
                if (this._selectedItemResumeReminder != value)
                {
                    this._selectedItemResumeReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.SelectedItemResumeReminder);
                }
            }
        }

        public string ResumeReminderMinutes
        {
            get
            {
                return this._resumeReminderMinutes;
            }

            set
            {
                if (this._resumeReminderMinutes != value)
                {
                    this._resumeReminderMinutes = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.ResumeReminderMinutes);
                }
            }
        }

        public string SelectedItemBreakReminder
        {
            get
            {
                return this._selectedItemBreakReminder;
            }

            set
            {
                if (this._selectedItemBreakReminder != value)
                {
                    this._selectedItemBreakReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.SelectedItemBreakReminder);
                }
            }
        }

        public string BreakReminderMinutes
        {
            get
            {
                return this._breakReminderMinutes;
            }

            set
            {
                if (this._breakReminderMinutes != value)
                {
                    this._breakReminderMinutes = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.BreakReminderMinutes);
                }
            }
        }

        public bool BreakReminderAudioAlert
        {
            get
            {
                return this._breakReminderAudioAlert;
            }

            set
            {
                if (this._breakReminderAudioAlert != value)
                {
                    this._breakReminderAudioAlert = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.BreakReminderAudioAlert);
                }
            }
        }

        public bool BreakReminderVisualAlert
        {
            get
            {
                return this._breakReminderVisualAlert;
            }

            set
            {
                if (this._breakReminderVisualAlert != value)
                {
                    this._breakReminderVisualAlert = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.BreakReminderVisualAlert);
                }
            }
        }

        public bool ResumeReminderAudioAlert
        {
            get
            {
                return this._resumeReminderAudioAlert;
            }

            set
            {
                if (this._resumeReminderAudioAlert != value)
                {
                    this._resumeReminderAudioAlert = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.ResumeReminderAudioAlert);
                }
            }
        }

        public bool ResumeReminderVisualAlert
        {
            get
            {
                return this._resumeReminderVisualAlert;
            }

            set
            {
                if (this._resumeReminderVisualAlert != value)
                {
                    this._resumeReminderVisualAlert = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.ResumeReminderVisualAlert);
                }
            }
        }

        public bool BreakReminder
        {
            get
            {
                return this._breakReminder;
            }

            set
            {
                if (this._breakReminder != value)
                {
                    this._breakReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.BreakReminder);
                }
            }
        }

        public bool ResumeReminder
        {
            get
            {
                return this._resumeReminder;
            }

            set
            {
                if (this._resumeReminder != value)
                {
                    this._resumeReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.ResumeReminder);
                }
            }
        }

        public int SelectedIndexBreakReminder
        {
            get
            {
                return this._selectedIndexBreakReminder;
            }

            set
            {
                if (this._selectedIndexBreakReminder != value)
                {
                    this._selectedIndexBreakReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.SelectedIndexBreakReminder);
                }
            }
        }

        public int SelectedIndexResumeReminder
        {
            get
            {
                return this._selectedIndexResumeReminder;
            }

            set
            {
                if (this._selectedIndexResumeReminder != value)
                {
                    this._selectedIndexResumeReminder = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.SelectedIndexResumeReminder);
                }
            }
        }

        /// <summary>
        /// The setter always fires, with no equality check. Entries added in place through Add
        /// raise the collection's own change notice.
        /// </summary>
        public ObservableCollection<string> ReminderSongs
        {
            get
            {
                return this._reminderSongs;
            }

            set
            {
                this._reminderSongs = value;
                this.FireSettingsChangedEvent();
                this.NotifyOfPropertyChange(() => this.ReminderSongs);
            }
        }

        #endregion

        #region Public Methods

        public override void SaveChanges()
        {
            try
            {
                // CreateSubKey opens the key or creates it with write access; the using block
                // closes it before the message below is posted.
                using (var settings = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (settings == null)
                    {
                        Log.Error("Key not found");
                        return;
                    }

                    // The empty text is replaced through the setter, so the bound field shows 0 as
                    // well as the stored value.
                    if (string.IsNullOrEmpty(this.BreakReminderMinutes))
                    {
                        this.BreakReminderMinutes = "0";
                    }

                    // Booleans pass as the int 1 or 0 but with String kind, so the registry holds
                    // the text "1" or "0", which LoadData parses back with Convert.ToInt32.
                    settings.SetValue("CheckBreakReminder", this.BreakReminder ? 1 : 0, RegistryValueKind.String);
                    settings.SetValue("EditBreakTime", this.BreakReminderMinutes, RegistryValueKind.String);
                    settings.SetValue("RadioBreakVisualAlert", this.BreakReminderVisualAlert ? 1 : 0, RegistryValueKind.String);
                    settings.SetValue("RadioBreakAudioAlert", this.BreakReminderAudioAlert ? 1 : 0, RegistryValueKind.String);
                    // The sound is stored as listed: a bare name for a media folder file, or a
                    // full path for a browsed one.
                    settings.SetValue("BreakAudioWaveFile", this.SelectedItemBreakReminder, RegistryValueKind.String);

                    if (string.IsNullOrEmpty(this.ResumeReminderMinutes))
                    {
                        this.ResumeReminderMinutes = "0";
                    }

                    settings.SetValue("CheckResumeReminder", this.ResumeReminder ? 1 : 0, RegistryValueKind.String);
                    settings.SetValue("EditResumeTime", this.ResumeReminderMinutes, RegistryValueKind.String);
                    settings.SetValue("RadioResumeVisualAlert", this.ResumeReminderVisualAlert ? 1 : 0, RegistryValueKind.String);
                    settings.SetValue("RadioResumeAudioAlert", this.ResumeReminderAudioAlert ? 1 : 0, RegistryValueKind.String);
                    settings.SetValue("BreakResumeWaveFile", this.SelectedItemResumeReminder, RegistryValueKind.String);
                }

                // Reached only when every write succeeded; a missing key returns earlier and an
                // exception jumps to the log, so in both cases no message is posted.
                Helper.PostMessageToZalreviaManager(33012, 1);
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown, so the caller sees no difference between
                // a failed save and a good one.
                Log.Error(ex.Message);
            }
        }

        public override void LoadData(bool freshinstallFlag)
        {
            this.IsLoading = true;

            // Opens the key read-only; a missing key logs and returns with every property left as
            // it was.
            using (var settings = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
            {
                if (settings == null)
                {
                    Log.Error("Key not found");
                    return;
                }

                // Each value is applied only when present, so an absent name keeps the current
                // value; with no EditBreakTime stored, the minutes stay at 30.
                var value = settings.GetValue("CheckBreakReminder");
                if (value != null)
                {
                    // Stored text "1" converts to 1 and gives true, and "0" gives false.
                    this.BreakReminder = Convert.ToInt32(value) > 0;
                }

                value = settings.GetValue("EditBreakTime");
                if (value != null)
                {
                    this.BreakReminderMinutes = value.ToString();
                }

                value = settings.GetValue("RadioBreakVisualAlert");
                if (value != null)
                {
                    this.BreakReminderVisualAlert = Convert.ToInt32(value) > 0;
                }

                value = settings.GetValue("RadioBreakAudioAlert");
                if (value != null)
                {
                    this.BreakReminderAudioAlert = Convert.ToInt32(value) > 0;
                }

                value = settings.GetValue("BreakAudioWaveFile");
                if (value != null)
                {
                    // Contains compares exact text, so a stored name is appended only when no
                    // entry has the same spelling; a stored D:\Sounds\a.wav missing from the list
                    // is appended and then selected.
                    if (!this.ReminderSongs.Contains(value.ToString()))
                    {
                        this.ReminderSongs.Add(value.ToString());
                    }

                    // Only the selected item changes here; SelectedIndexBreakReminder is not
                    // updated by this method.
                    this.SelectedItemBreakReminder = value.ToString();
                }

                value = settings.GetValue("CheckResumeReminder");
                if (value != null)
                {
                    this.ResumeReminder = Convert.ToInt32(value) > 0;
                }

                value = settings.GetValue("EditResumeTime");
                if (value != null)
                {
                    this.ResumeReminderMinutes = value.ToString();
                }

                value = settings.GetValue("RadioResumeVisualAlert");
                if (value != null)
                {
                    this.ResumeReminderVisualAlert = Convert.ToInt32(value) > 0;
                }

                value = settings.GetValue("RadioResumeAudioAlert");
                if (value != null)
                {
                    this.ResumeReminderAudioAlert = Convert.ToInt32(value) > 0;
                }

                // When both reminders store the same unlisted file, the break step has already
                // appended it, so this step finds it and adds no second entry.
                value = settings.GetValue("BreakResumeWaveFile");
                if (value != null)
                {
                    if (!this.ReminderSongs.Contains(value.ToString()))
                    {
                        this.ReminderSongs.Add(value.ToString());
                    }

                    this.SelectedItemResumeReminder = value.ToString();
                }
            }
        }

        /// <summary>
        /// Cancelling the dialog changes nothing. The picked full path is appended and selected,
        /// unless an entry for the same file is already listed; in that case nothing is added
        /// and the selection stays.
        /// </summary>
        public void BrowseBreakReminder()
        {
            var soundFile = this.OpenWaveFileDialog();

            if (soundFile == null)
            {
                return;
            }

            // An entry that already matches the picked file leaves both the list and the selection
            // as they were.
            if (!this.CheckFileExist(this.ReminderSongs, soundFile))
            {
                this.ReminderSongs.Add(soundFile);
                this.SelectedIndexBreakReminder = this.ReminderSongs.Count - 1;
            }
        }

        /// <summary>
        /// Same steps as BrowseBreakReminder, but a new entry moves the resume selection, leaving
        /// the break selection as it was.
        /// </summary>
        public void BrowseResumeReminder()
        {
            var soundFile = this.OpenWaveFileDialog();

            if (soundFile == null)
            {
                return;
            }

            if (!this.CheckFileExist(this.ReminderSongs, soundFile))
            {
                this.ReminderSongs.Add(soundFile);
                this.SelectedIndexResumeReminder = this.ReminderSongs.Count - 1;
            }
        }

        /// <summary>
        /// Ignored while any preview plays. The busy flag is set before playback starts and is
        /// cleared only when the media ends or fails.
        /// </summary>
        public void ResumeReminderPlay()
        {
            if (this.PlayerIsBusy)
            {
                return;
            }

            // The chained assignment sets IsResumeReminderPlaying first and then PlayerIsBusy,
            // both before Open, so a second call during playback returns at the check above.
            this.PlayerIsBusy = this.IsResumeReminderPlaying = true;
            this.PlayWavFile(this.SelectedItemResumeReminder);
        }

        public void BreakReminderPlay()
        {
            if (this.PlayerIsBusy)
            {
                return;
            }

            // Same steps as ResumeReminderPlay; because both share the busy flag, a break preview
            // cannot start while a resume preview runs, or the reverse.
            this.PlayerIsBusy = this.IsBreakReminderPlaying = true;
            this.PlayWavFile(this.SelectedItemBreakReminder);
        }

        #endregion

        #region Private Methods

        private string OpenWaveFileDialog()
        {
            var openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = Resources.wav_File_Format;
            // Starts at the root of the drive that holds the system directory, so
            // C:\Windows\System32 gives C:\.
            openFileDlg.InitialDirectory = Path.GetPathRoot(Environment.SystemDirectory);
            openFileDlg.Title = Resources.msg_Select_Wav_File;

            var result = openFileDlg.ShowDialog();

            // ShowDialog returns a nullable bool; only true yields the file name, and cancel or
            // close gives null, which the browse methods treat as no choice.
            return result == true ? openFileDlg.FileName : null;
        }

        /// <summary>
        /// Compares full paths, ignoring case under the current culture. A listed bare name stands
        /// for the file in the Windows media folder, so C:\Windows\Media\Notify.WAV matches a
        /// listed "notify.wav" and D:\Sounds\notify.wav does not.
        /// </summary>
        private bool CheckFileExist(IEnumerable<string> audioFileCollection, string fileName)
        {
            var exist = false;
            foreach (var item in audioFileCollection)
            {
                // Path.Combine returns its last part when that part is rooted, so a listed full
                // path is compared as it is; picking D:\Sounds\a.wav twice finds the first entry
                // and adds nothing. The loop does not stop at a match, and the result is true when
                // any entry matched.
                if (Path.Combine(Helper.GetWindowsFolderPath(), Resources.media_Folder_Name, item).Equals(fileName, StringComparison.CurrentCultureIgnoreCase))
                {
                    exist = true;
                }
            }

            return exist;
        }

        private void PlayWavFile(string soundFile)
        {
            // Reads the SystemRoot variable directly, while CheckFileExist and
            // SetAudioAlertsValues take the folder from Helper.GetWindowsFolderPath.
            var soundFilePath = GetWindowsFolderPath();
            // A bare notify.wav becomes the system root, then the media folder name, then
            // notify.wav; a browsed full path comes back from Path.Combine unchanged.
            soundFilePath = Path.Combine(soundFilePath, Resources.media_Folder_Name, soundFile);

            // Open loads the file and Play starts it; the end or a failure arrives later through
            // the handlers attached in the constructor, which release the busy flag.
            this._mediaPlayer.Open(new Uri(soundFilePath));
            this._mediaPlayer.Play();
        }

        private static string GetWindowsFolderPath()
        {
            return Environment.GetEnvironmentVariable("SystemRoot");
        }

        private void SetAudioAlertsValues()
        {
            try
            {
                var soundFileExtension = "*.wav";
                // Only file names are kept, not paths, so entries fit what PlayWavFile and
                // CheckFileExist combine with the media folder. A missing folder or an access
                // failure is logged and leaves the list as it was.
                var files = Directory.GetFiles(Path.Combine(Helper.GetWindowsFolderPath(), Resources.media_Folder_Name), soundFileExtension);

                foreach (var item in files)
                {
                    this.ReminderSongs.Add(Path.GetFileName(item));
                }

                // Both fields already start at 0, so in the constructor this raises no notices; it
                // keeps both selections on the first listed sound.
                this.SelectedIndexResumeReminder = this.SelectedIndexBreakReminder = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs when either preview ends or fails to play. It clears all three
        /// flags so that the next preview can start. Stop also rewinds the player before the next
        /// Open.
        /// </summary>
        private void MediaPlayerStop(object sender, EventArgs e)
        {
            this._mediaPlayer.Stop();
            this.PlayerIsBusy = false;
            // Only one playing flag was set by the play methods, but clearing both means the
            // handler needs no record of which preview ran.
            this.IsResumeReminderPlaying = this.IsBreakReminderPlaying = false;
        }

        #endregion
    }
}
