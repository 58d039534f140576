/*
 * Stores a focused and a last used skin for the skin manager service, and tells SkinInfoChanged
 * subscribers when the focused one is set.
 */
namespace PRIVOLIA.StandardPlugins.SkinManagerPlugin
{
    using System;
    using PRIVOLIA.Kernel.Plugin;
    using CVK.Services;

    [PRIVOLIAPluginInfo("{1595E875-9A66-45e9-91FE-41A76EFF2B2B}", PublicName = "Skin Manager", Version = "1.0", Categories = new[] { "Advanced" })]
    public class SkinManagerPlugin : CVKPluginBase, ISkinManagerService
    {
        public event SkinInfoEventHandler SkinInfoChanged;

        private SkinInfo _focusedSkin;
        public SkinInfo FocusedSkin
        {
            get { return _focusedSkin; }
            // Every assignment raises the event after storing, even one that repeats the current
            // value or sets null.
            set
            {
                _focusedSkin = value;            
                if (SkinInfoChanged != null)
                    SkinInfoChanged(this, new SkinInfoEventArgs(_focusedSkin));
            }
        }

        private SkinInfo _lastUsedSkin;
        // Plain storage that raises no event.
        public SkinInfo LastUsedSkin
        {
            get { return _lastUsedSkin; }
            set { _lastUsedSkin = value; }
        }

        #region ICVKService Members

        // Start and Stop do nothing; both skins stay null until a caller sets them.
        public override void Start()
        {            
        }

        

        public override void Stop()
        {          
        }

        #endregion

    }
}
