using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Basic;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins.LetterPredictorView
{
    /// <summary>
    /// Shows the text typed on the current keyboard on its context key, and the words that the
    /// word predictor gives for it on its dynamic keys, in their order. The keys, the default zone
    /// and the modes of each keyboard are chosen with <see cref="LetterPredictorViewEditor"/>.
    /// </summary>
    [PRIVOLIAPluginInfo("{772BA766-E89D-47f8-AC6F-8A2CA15EA54D}", PublicName = "Basic letter predictor", Version = "1.0", Categories = new string[] { "Predictors" })]
    public class LetterPredictorViewPlugin : CVKPluginBase
    {
        private VKeyboard _keyboard;
        private string _context = string.Empty;
        // The keys' own labels, given back on Stop: the context saves the labels, not the predictions.
        private Dictionary<VActualKey, string> _ownLabels = new Dictionary<VActualKey, string>();

        [Service(Requires = PluginRequirements.MustExistTryStart)]
        public IWordPredictorService WordPredictor { get; set; }

        public override void Start()
        {
            Proxy.CVKContext.CurrentKeyboardChanged += new CurrentKeyboardChangedEventHandler(CVKContext_CurrentKeyboardChanged);
            Listen(Proxy.CVKContext.CurrentKeyboard);
        }

        public override void Stop()
        {
            Proxy.CVKContext.CurrentKeyboardChanged -= new CurrentKeyboardChangedEventHandler(CVKContext_CurrentKeyboardChanged);
            Listen(null);
            foreach (KeyValuePair<VActualKey, string> label in _ownLabels) label.Key.UpLabel = label.Value;
            _ownLabels.Clear();
        }

        void CVKContext_CurrentKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
        {
            Listen(e.CurrentKeyboard);
        }

        /// <summary>
        /// Follows the keys pressed on <paramref name="keyboard"/>, from an empty context.
        /// </summary>
        void Listen(VKeyboard keyboard)
        {
            if (_keyboard != null) _keyboard.KeyPressed -= new VKeyInteractionEventHandler(_keyboard_KeyPressed);
            _keyboard = keyboard;
            _context = string.Empty;
            if (_keyboard != null) _keyboard.KeyPressed += new VKeyInteractionEventHandler(_keyboard_KeyPressed);
        }

        /// <summary>
        /// Adds the text the key sends (its <c>sendKey "text"</c> commands) to the context. Keys
        /// pressed in the Alt or Ctrl mode are shortcuts, and only the keys of the default zone (of
        /// every zone when none is chosen) type text.
        /// </summary>
        void _keyboard_KeyPressed(object sender, VKeyInteractionEventArgs e)
        {
            string zone = Proxy.Config[_keyboard]["DefaultZone"] as string;
            if (IsInMode("AltMode") || IsInMode("CtrlMode") || (zone != null && zone != e.Key.VKeyboardZone.Name))
                return;
            foreach (string command in e.Commands)
            {
                CommandParser parser = new CommandParser(command);
                string text;
                if (parser.MatchIdentifier("sendKey") && parser.IsString(out text))
                    _context += text;
            }
            ShowPredictions();
        }

        /// <summary>
        /// Puts the context on the context key and the predictions on the dynamic keys, ordered by
        /// their DynamicKeysIndex.
        /// </summary>
        void ShowPredictions()
        {
            List<VKey> dynamicKeys = new List<VKey>();
            foreach (VKeyboardZone zone in _keyboard.Zones)
            {
                foreach (VKey key in zone)
                {
                    if (Proxy.Config[key]["IsContextKey"] != null)
                        Show(key, _context);
                    if (Proxy.Config[key]["DynamicKeysIndex"] != null)
                        dynamicKeys.Add(key);
                }
            }
            dynamicKeys.Sort((a, b) => ((int)Proxy.Config[a]["DynamicKeysIndex"]).CompareTo((int)Proxy.Config[b]["DynamicKeysIndex"]));
            string[] words = WordPredictor.Predict(_context.ToLower(), dynamicKeys.Count);
            for (int i = 0; i < dynamicKeys.Count; i++)
                Show(dynamicKeys[i], i < words.Length ? InModeCase(words[i]) : string.Empty);
            // A context that ends on a separator has sent its word.
            if (WordPredictor.FlushContextAfterWordSended && _context.Length > 0 && !Char.IsLetter(_context[_context.Length - 1]))
                _context = string.Empty;
        }

        /// <summary>
        /// Shows <paramref name="label"/> on <paramref name="key"/>, keeping the key's own label for Stop.
        /// </summary>
        void Show(VKey key, string label)
        {
            if (!_ownLabels.ContainsKey(key.Current)) _ownLabels.Add(key.Current, key.Current.UpLabel);
            key.Current.UpLabel = label;
        }

        /// <summary>
        /// Gets whether the current mode of the keyboard holds the mode stored under <paramref name="configKey"/>.
        /// </summary>
        bool IsInMode(string configKey)
        {
            string mode = Proxy.Config[_keyboard][configKey] as string;
            return mode != null && _keyboard.CurrentMode.HasMode(mode);
        }

        /// <summary>
        /// Writes a predicted word as the Caps mode (every letter up) or the Shift mode (first letter up) types it.
        /// </summary>
        string InModeCase(string word)
        {
            if (IsInMode("CapsMod"))
                return word.ToUpper();
            if (IsInMode("ShiftMode"))
                return Char.ToUpper(word[0]) + word.Substring(1);
            return word;
        }
    }
}
