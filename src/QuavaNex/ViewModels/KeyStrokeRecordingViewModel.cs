/*
 * Backs a keystroke recording dialog that turns key presses into two parallel strings.
 * KeyCombination holds readable text such as "Ctrl+A", and RegistryKeyString holds the matching
 * virtual-key codes, each followed by '+'. KeyCombinationInput appends one key per press, Clear
 * empties the readable text and click flags, and SetTextValue loads an existing pair. Submit
 * finalizes both strings, adds or removes the mouse click codes and raises one of two events
 * chosen by IsCustomPrograms. LoadData and SaveChanges do nothing, so state enters and leaves only
 * through these methods and the bound properties.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using QuavaNex.Classes;
using QuavaNex.Helper;
using Rentador.Logger;

namespace QuavaNex.ViewModels
{
    public class KeyStrokeRecordingViewModel: Popup
    {
        private string _keyCombination=string.Empty;
        private bool _isLeftClick;
        private bool _isRightClick;
        /// <summary>
        /// Only one of these fires per Submit. Both pass this as sender with EventArgs.Empty, so
        /// the result is reached through the sender's Collection and RegistryKeyString.
        /// </summary>
        public event EventHandler MouseButtonsKeyRecordingSubmit;
        public event EventHandler CustomProgramsKeyRecordingSubmit;

        public KeyStrokeRecordingViewModel()
        {
           
        }
        
        /// <summary>
        /// A new dictionary, including a newly built icon image, is created on every read. It holds
        /// the popup window's title, fixed size, border style, centering on the owner, and icon.
        /// </summary>
        public override Dictionary<string, object> Settings
        {
            get
            {
                return new Dictionary<string, object>()
                {
                    {
                        "Title", "Keystroke Recording"
                    },
                    {
                        "ResizeMode", ResizeMode.NoResize
                    },
                    {
                        "WindowStyle", WindowStyle.SingleBorderWindow
                    },
                    {
                        "WindowStartupLocation", WindowStartupLocation.CenterOwner
                    },
                    {
                        "Icon", new BitmapImage(new Uri("pack://application:,,,/QuavaNex;component/icon 256 x 256.ico"))
                    }
                };

            }
        }
        /// <summary>
        /// These auto-properties raise no change notification. IsCustomPrograms picks the event
        /// Submit raises, and Collection and RegistryKeyString hold what Submit leaves behind.
        /// </summary>
        public int SelectedIndex { get; set; }
        public bool IsCustomPrograms { get; set; }
        public string RegistryKeyString { get; set; }
        public string Collection { get; set; }
        public bool IsCustomPanel { get; set; }
        public string KeyCombination
        {
            get
            {
                return _keyCombination;
            }
            set
            {
                if (value != _keyCombination)
                {
                    _keyCombination = value;
                    NotifyOfPropertyChange(()=>KeyCombination);
                }
                
            }
        }
        public bool IsLeftClick
        {
            get
            {
                return _isLeftClick;
            }
            set
            {
                if (value != _isLeftClick)
                {
                    _isLeftClick = value;
                    NotifyOfPropertyChange(() => IsLeftClick);
                }
            }   
        }
        public bool IsRightClick
        {
            get
            {
                return _isRightClick;
            }
            set
            {
                if (value != _isRightClick)
                {
                    _isRightClick = value;
                    NotifyOfPropertyChange(() => IsRightClick);
                }
            }
        }

        public override void LoadData(bool freshinstallFlag)
        {
            
        }

        public override void SaveChanges()
        {
           
        }
        /// <summary>
        /// RegistryKeyString is not reset here. The next key press finds KeyCombination empty and
        /// starts it over, and Submit with an empty KeyCombination empties it as well.
        /// </summary>
        public void Clear()
        {
            KeyCombination = string.Empty;
            IsRightClick = IsLeftClick = false;
        }
        /// <summary>
        /// Handles one key press from the view. The branches are tried in order, and each sets a
        /// display name and the code to store. For example, left Ctrl then A gives KeyCombination
        /// "Ctrl+A" and RegistryKeyString "17+65+".
        /// </summary>
        public void KeyCombinationInput(ActionExecutionContext context)
        {
            var ev = (KeyEventArgs)context.EventArgs;
            var keyValue = KeyInterop.VirtualKeyFromKey(ev.Key);
            
            string keyStringValue = string.Empty;
            try
            {
                // GetAsyncKeyState returns a negative value while the key is down. So the first
                // two branches test which Ctrl key is physically held, not only what ev.Key says.
                if (Native.GetAsyncKeyState(System.Windows.Forms.Keys.LControlKey) < 0 &&
                    (ev.Key == (Key)System.Windows.Forms.Keys.Control || ev.Key == Key.ImeModeChange || ev.Key == Key.Attn))
                {
                    keyStringValue = "Ctrl";
                    keyValue = (int)System.Windows.Forms.Keys.LControlKey;
                }
                else if (Native.GetAsyncKeyState(System.Windows.Forms.Keys.ControlKey) < 0 &&
                    (ev.Key == Key.RightCtrl || ev.Key == Key.ImeModeChange || ev.Key == Key.Attn))
                {
                    keyStringValue = "Right Ctrl";
                    keyValue = (int)System.Windows.Forms.Keys.RControlKey;
                }
                else if (ev.Key == Key.LeftCtrl)
                {
                    keyStringValue = "Ctrl";
                    keyValue = (int)System.Windows.Forms.Keys.ControlKey;
                }
                else if (ev.Key == Key.System && (ev.SystemKey == Key.LeftAlt || ev.SystemKey == Key.RightAlt))
                {
                    keyStringValue = "Alt";
                    keyValue = (int)System.Windows.Forms.Keys.Menu;
                }
                else if (ev.Key == Key.ImeModeChange || ev.Key == (Key)System.Windows.Forms.Keys.Control)
                {
                    // In this branch a held Shift key decides the name. With no Shift held, the
                    // code is turned into text by Helper.KeycodeToChar.
                    if (Native.GetAsyncKeyState(System.Windows.Forms.Keys.LShiftKey) < 0)
                    {
                        keyStringValue = "Shift";
                        keyValue = (int) System.Windows.Forms.Keys.LShiftKey;
                    }
                    else if (Native.GetAsyncKeyState(System.Windows.Forms.Keys.RShiftKey) < 0)
                    {
                        keyStringValue = "Right Shift";
                        keyValue = (int)System.Windows.Forms.Keys.RShiftKey;
                    }
                    else
                    {
                        var keyCharacter = Helper.Helper.KeycodeToChar(keyValue);
                        
                        // Numeric keypad digits are named from the digit: NumPad5 is code 101, and
                        // 101 - 48 = 53, the character '5', giving "Num 5".
                        if (keyValue >= (int)System.Windows.Forms.Keys.NumPad0 && keyValue <= (int)System.Windows.Forms.Keys.NumPad9)
                        {
                            keyStringValue = $"Num {Convert.ToChar(keyValue - 48)}";
                        }
                        else
                        {
                            keyStringValue = keyCharacter;
                        }
                    }
                }
                else
                {
                    // Every other key takes the Windows Forms Keys enum name of its virtual-key
                    // code, such as "A" for 65.
                    keyStringValue = ((System.Windows.Forms.Keys)keyValue).ToString();
                    Log.Information("Raw {Key} {KeyValue}",ev.Key,KeyInterop.VirtualKeyFromKey(ev.Key));
                }
                Log.Information("Bef {Key} {KeyValue}",keyStringValue, keyValue);
                // An empty KeyCombination starts a new recording and discards whatever
                // RegistryKeyString held.
                if (string.IsNullOrEmpty(KeyCombination))
                {
                    KeyCombination = keyStringValue;
                    RegistryKeyString = $"{ keyValue }+";
                }
                else
                {
                    // The codes end in '+', so the empty part after the last one is dropped. A key
                    // held down repeats its code, which is then not added again.
                    var keyCodes = RegistryKeyString.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                    // A code string with no codes in it also restarts the recording.
                    if (keyCodes == null || keyCodes.Length==0)
                    {
                         KeyCombination = keyStringValue;
                         RegistryKeyString = $"{ keyValue }+";
                    }
                    else if (keyCodes.Length < 64)
                    {
                         // Only the last code is compared, so a key pressed again after another
                         // one, as in A then B then A, is appended. Once 64 codes are present,
                         // further keys are ignored.
                         if (!keyCodes[keyCodes.Length - 1].Equals(keyValue.ToString()))
                         {
                             KeyCombination += ("+" + keyStringValue);
                             RegistryKeyString += $"{ keyValue }+";
                         }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
        /// <summary>
        /// Collection takes the readable text. If either string is empty, both outputs are reset:
        /// RegistryKeyString to empty and Collection to null. Click codes are then added or
        /// removed, and a RegistryKeyString left empty becomes null before the event fires.
        /// </summary>
        public void Submit()
        {
            try
            {
                Collection = KeyCombination;
                if (string.IsNullOrEmpty(RegistryKeyString))
                {
                    RegistryKeyString = string.Empty;
                    Collection = null;
                }
                if (string.IsNullOrEmpty(KeyCombination))
                {
                    RegistryKeyString = string.Empty;
                    Collection = null;
                }
                // Each click code is appended with its '+' only if not already present, and
                // removed with its '+' when the flag is off. For example, "17+65+" with
                // IsLeftClick becomes "17+65+" followed by LeftClickCode and '+'.
                if (IsLeftClick)
                {
                    if (!RegistryKeyString.Contains(Helper.Helper.LeftClickCode.ToString()))
                    {
                        RegistryKeyString += Helper.Helper.LeftClickCode + "+";
                    }
                }
                else
                {
                    RegistryKeyString = RegistryKeyString.Replace(Helper.Helper.LeftClickCode + "+", string.Empty);
                }

                if (IsRightClick)
                {
                    if (!RegistryKeyString.Contains(Helper.Helper.RightClickCode.ToString()))
                    {
                        RegistryKeyString += Helper.Helper.RightClickCode + "+";
                    }
                }
                else
                {
                    RegistryKeyString = RegistryKeyString.Replace(Helper.Helper.RightClickCode + "+", string.Empty);
                }
                // A mouse-only choice still yields a non-null RegistryKeyString with a null
                // Collection, because the click code is added after the reset above.
                if (string.IsNullOrEmpty(RegistryKeyString))
                {
                    RegistryKeyString = null;
                }
                if (IsCustomPrograms)
                {
                    CustomProgramsKeyRecordingSubmit?.Invoke(this,EventArgs.Empty);
                }
                else
                {
                    MouseButtonsKeyRecordingSubmit?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Loads a saved pair back into the dialog. The readable text is rejoined from its
        /// '+'-separated names with empty pieces dropped. An empty stringValue leaves
        /// KeyCombination unchanged.
        /// </summary>
        public void SetTextValue(string stringValue,string regString)
        {
            try
            {
                if (!string.IsNullOrEmpty(stringValue))
                {
                    var keyNames = stringValue.Split('+');
                    var result = "";
                    for (var i = 0; i < keyNames.Length; i++)
                    {
                        // Splitting "Ctrl+Num +" gives "Ctrl", "Num " and an empty piece. "Num "
                        // is turned back into "Num +" and the empty piece is skipped, which
                        // rebuilds "Ctrl+Num +".
                        if (keyNames[i] == "Num ")
                        {//Num+
                            keyNames[i] = "Num +";
                        }
                        if (keyNames[i] != "")
                        {
                            if (result == "")
                            {
                                result = keyNames[i];
                            }
                            else
                            {
                                result += "+" + keyNames[i];
                            }
                        }
                        
                    }
                    KeyCombination = result;
                }
                // The click flags come from searching regString for each click code, and regString
                // itself is stored as given.
                IsRightClick = regString.Contains(Helper.Helper.RightClickCode.ToString());
                IsLeftClick = regString.Contains(Helper.Helper.LeftClickCode.ToString());
                RegistryKeyString = regString;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
    }
}
