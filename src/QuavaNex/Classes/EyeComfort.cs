using static BrisaTia.Constants;

namespace QuavaNex.Classes
{
    /// <summary>
    /// The EyeComfort registry number: bit 0 Enabled, bit 1 IsPopupEnabled, bits 2-3 the wheel
    /// modifier. 0xFF means not set and reads as the Eye Comfort tab's defaults.
    /// </summary>
    internal class EyeComfort
    {
        private const int NotSet = 0xFF;

        public EyeComfort(int settings)
        {
            if (settings == NotSet)
            {
                Enabled = true;
                IsPopupEnabled = true;
                WheelModifier = EyeSaverWheelModifier.ES_Shift;
                return;
            }

            Enabled = (settings & 0x01) != 0;
            IsPopupEnabled = (settings & 0x02) != 0;
            WheelModifier = (EyeSaverWheelModifier)((settings >> 2) & 0x03);
        }

        public bool Enabled { get; set; }

        public bool IsPopupEnabled { get; set; }

        public EyeSaverWheelModifier WheelModifier { get; set; }

        public int ToInt32()
        {
            return (Enabled ? 0x01 : 0) | (IsPopupEnabled ? 0x02 : 0) | ((int)WheelModifier << 2);
        }
    }
}
