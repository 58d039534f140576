/*
 * Exercises the word predictor and the letter predictor view through their plugin services and
 * editor panels. Each test calls Start, which writes a fresh dictionary under a random name in the
 * predictor's storage folder, points the user config at it and auto-starts. Dispose, which xUnit
 * runs after every test, closes the editor window and stops all plugins. Helpers reach the
 * predictor through its live proxy, build editor panels in a form as the configuration window
 * does, and press keys by their up labels. Dictionaries are saved on stop, so file assertions
 * follow StopAllPlugins.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;
using static PRIVOLIA.Tests.TestEnv;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// The word predictor with its editor, and the letter predictor view with its
    /// editor, discovered from bin/Plugins.
    /// </summary>
    public class PredictionTests : IDisposable
    {
        static readonly Guid PredictorId = new Guid("{4859726A-D6A8-4545-8DE7-A84A406B70C0}");
        static readonly Guid PredictorEditorId = new Guid("{1827A0BA-1C9D-41a6-A75B-0CDF95DE61C1}");
        static readonly Guid ViewId = new Guid("{772BA766-E89D-47f8-AC6F-8A2CA15EA54D}");
        static readonly Guid ViewEditorId = new Guid("{610C24D5-1C76-4496-B9D2-FE9FE4BF1A56}");

        /// <summary>A sorted dictionary file: word, frequency and user flag, or a bare word.</summary>
        static readonly string[] Words = { "chameau\t1\tFalse", "chant\t5\tFalse", "chat\t9\tFalse", "chaton\t5\tFalse", "chien\t3\tFalse", "zebre" };

        /// <summary>
        /// Set by Start and used by every helper. Dispose reads it unguarded, so each test must
        /// call Start first.
        /// </summary>
        CVKContext _ctx;
        /// <summary>
        /// The one editor window at a time: Editor replaces it and Dispose releases it.
        /// </summary>
        Form _window;

        /// <summary>
        /// A context whose word predictor (and letter predictor view, if asked) start on a new
        /// dictionary file holding <paramref name="lines"/>.
        /// </summary>
        CVKContext Start(bool view, params string[] lines)
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            // Statuses are set before AutoStart so both plugins start. The view is set only when
            // asked, so the predictor tests run without it.
            _ctx.PluginManager[PredictorId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            if (view) _ctx.PluginManager[ViewId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            // A random name keeps each test's dictionary apart from files other tests left in the
            // same storage folder.
            string name = Guid.NewGuid().ToString("N") + ".txt";
            // The file is written before the config names it and before the start, so the
            // predictor loads it when starting.
            File.WriteAllLines(Path.Combine(_ctx.PluginManager[PredictorId].Live.StoragePath, name), lines);
            Config(PredictorId).User["dictionaryFileName"] = name;
            _ctx.PluginManager.AutoStart(false);
            return _ctx;
        }

        public void Dispose()
        {
            // Dispose also runs after a failed assertion, so neither the window nor the plugins
            // carry over to the next test.
            if (_window != null) _window.Dispose();
            _ctx.PluginManager.StopAllPlugins();
        }

        ICVKPluginConfigAccessor Config(Guid id)
        {
            return _ctx.PluginManager[id].Live.Config;
        }

        IWordPredictorService Predictor
        {
            // Read anew on every use, so it follows a restart of the predictor.
            get { return (IWordPredictorService)((ICVKLiveEditedPluginProxy)_ctx.PluginManager[PredictorId].Live).Instance; }
        }

        string DictionaryFile
        {
            // Plain concatenation, unlike Start's Path.Combine, so StoragePath must end with a
            // separator. The name is read from the config each time, so it follows a dictionary
            // chosen in the editor.
            get { return _ctx.PluginManager[PredictorId].Live.StoragePath + Config(PredictorId).User["dictionaryFileName"]; }
        }

        /// <summary>The user control of an editor's panel, shown as the configuration window shows it.</summary>
        Control Editor(Guid editor, Guid edited, PRIVOLIATypeDescriptor type)
        {
            // Picks, by id, the one editor among those GetEditorPlugins offers for the type and
            // the edited plugin; it throws if none or several match.
            PRIVOLIAPluginStub stub = _ctx.PluginManager.GetEditorPlugins(type, edited).Single(s => s.PluginInfo.PluginID == editor);
            if (_window != null) _window.Dispose();
            _window = new Form();
            // The current keyboard is passed as the panel's target for both descriptor types.
            _window.Controls.Add(stub.Edition.CreatePanel(type, _ctx.CurrentKeyboard));
            _window.Show();
            return _window.Controls[0].Controls[0];
        }

        static void Click(Control uc, string button)
        {
            Field<Button>(uc, button).PerformClick();
        }

        static string[] Texts(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        static VKey[] Keys(VKeyboard kb, string zone)
        {
            // Keys in the zone's own order; Single throws when no zone or several zones carry that
            // name.
            return kb.Zones.Single(z => z.Name == zone).ToArray();
        }

        static void Press(VKeyboard kb, params string[] labels)
        {
            // Keys are looked up in the zone named by the empty string by their up label, so
            // labels must be unique there; Pressed is used rather than Push and Release.
            foreach (string label in labels) Keys(kb, "").Single(k => k.Current.UpLabel == label).Pressed();
        }

        [Fact]
        public void PredictsTheMostFrequentWordsOfTheLastWordAndLearnsFinishedWordsInOrder()
        {
            Start(false, Words);
            // Predict takes the text so far and a maximum count, and only the last word "ch" is
            // matched. All five ch words match; ranked by frequency they are chat 9, then chant
            // and chaton at 5 in file order, and the count of 3 cuts chien 3 and chameau 1.
            Assert.Equal(new[] { "chat", "chant", "chaton" }, Predictor.Predict("le ch", 3));

            // The finished word before a separator is learned in its sorted place, first and last included.
            Predictor.Predict("le zoo ", 3);
            // The trailing space ends each word, so both are learned: "abeille" sorts before every
            // word and "zoo" after them.
            Predictor.Predict("abeille ", 3);
            // The learned "zoo" ranks above the bare "zebre" line.
            Assert.Equal(new[] { "zoo", "zebre" }, Predictor.Predict("z", 5));
            _ctx.PluginManager.StopAllPlugins();
            // Only the word column is kept, so this checks order and content, not the counts
            // written.
            string[] saved = File.ReadAllLines(DictionaryFile).Select(l => l.Split('\t')[0]).ToArray();
            Assert.Equal(new[] { "abeille", "chameau", "chant", "chat", "chaton", "chien", "zebre", "zoo" }, saved);
            // After the restart, the learned word comes back from the saved file.
            _ctx.PluginManager.AutoStart(true);
            Assert.Equal(new[] { "abeille" }, Predictor.Predict("ab", 3));
        }

        [Fact]
        public void AMalformedLineLosesNoWordAndTheFirstAndLastWordsAreFound()
        {
            Start(false, "chameau\t1\tFalse", "chant\tx\tFalse", "chat\t9", "chien\t3\tFalse");
            // Expected by frequency: chat 9, chien 3, chameau 1, then chant, whose "x" count is
            // read as 0. chat lacks its flag but still loads.
            Assert.Equal(new[] { "chat", "chien", "chameau", "chant" }, Predictor.Predict("ch", 5));
            // Used again, the first and last words count once more; they are not added twice.
            Predictor.Predict("chameau ", 1);
            // Each finished word adds one: chameau goes from 1 to 2 and chien from 3 to 4. The
            // saved lines show chant rewritten with 0 and chat given the False flag.
            Predictor.Predict("chien ", 1);
            _ctx.PluginManager.StopAllPlugins();
            Assert.Equal(new[] { "chameau\t2\tFalse", "chant\t0\tFalse", "chat\t9\tFalse", "chien\t4\tFalse" }, File.ReadAllLines(DictionaryFile));
        }

        [Fact]
        public void ChoosingAnotherDictionaryInTheEditorKeepsTheWordsLearnedInTheFirst()
        {
            Start(false, Words);
            // The first dictionary's name, kept for switching back.
            object first = Config(PredictorId).User["dictionaryFileName"];
            string other = Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllLines(_ctx.PluginManager[PredictorId].Live.StoragePath + other, new[] { "zoo" });
            // The panel must exist before the switches, since its combo box is what changes the
            // dictionary.
            ComboBox dictionaries = Field<ComboBox>(Editor(PredictorEditorId, PredictorId, PRIVOLIATypeDescriptor.User), "DictionaryComboBox");
            // abeille is learned into the first dictionary before the switch; switching back must
            // still find it.
            Predictor.Predict("abeille ", 1);
            dictionaries.SelectedItem = other;
            Assert.Equal(new[] { "zoo" }, Predictor.Predict("z", 3));
            dictionaries.SelectedItem = first;
            Assert.Equal(new[] { "abeille" }, Predictor.Predict("ab", 3));
        }

        [Fact]
        public void WithoutADictionaryFileThePredictorStartsEmptyAndLearns()
        {
            Start(false);
            // The hidden embedded list is not shipped: a missing file gives an empty dictionary.
            Config(PredictorId).User["dictionaryFileName"] = "missing.txt";
            // The config now names a file that does not exist, and the restart is what meets the
            // missing file.
            _ctx.PluginManager.StopAllPlugins();
            _ctx.PluginManager.AutoStart(true);
            Assert.Empty(Predictor.Predict("a", 3));
            // Learning still works on the empty dictionary.
            Predictor.Predict("abc ", 3);
            Assert.Equal(new[] { "abc" }, Predictor.Predict("a", 3));
        }

        [Fact]
        public void TheEditorAddsAndChoosesADictionaryTogglesLearningDeletesLearnedWordsAndReinitialises()
        {
            Start(false, Words);
            Control uc = Editor(PredictorEditorId, PredictorId, PRIVOLIATypeDescriptor.User);
            // The added file lives outside the storage folder and is picked through the file
            // dialog that Answering and FileName answer.
            string added = Path.Combine(Directory.CreateDirectory(TestEnv.TempFile("dir")).FullName, "added.txt");
            File.WriteAllLines(added, new[] { "abeille\t2\tTrue", "chat\t9\tFalse", "zoo\t1\tTrue" });
            object before = Config(PredictorId).User["dictionaryFileName"];
            // Adding lists the file by name but leaves the current dictionary unchanged, as the
            // next asserts show.
            Answering(FileName(added), () => Click(uc, "addNewButton"));
            ComboBox dictionaries = Field<ComboBox>(uc, "DictionaryComboBox");
            Assert.Contains(Path.GetFileName(added), dictionaries.Items.Cast<string>());
            Assert.Equal(before, Config(PredictorId).User["dictionaryFileName"]);
            dictionaries.SelectedItem = Path.GetFileName(added);
            Assert.Equal(Path.GetFileName(added), Config(PredictorId).User["dictionaryFileName"]);
            ListView learned = Field<ListView>(uc, "WordListView");
            // Only the words flagged True count as learned, listed in file order.
            Assert.Equal(new[] { "abeille", "zoo" }, Texts(learned));

            // With learning off a finished word is not learned, so "chato" finds nothing; back on,
            // the same input learns it.
            Field<CheckBox>(uc, "autoLearningCheckbox").Checked = false;
            Assert.Equal(false, Config(PredictorId).User["AutoLearning"]);
            Predictor.Predict("chaton ", 1);
            Assert.Empty(Predictor.Predict("chato", 1));
            Field<CheckBox>(uc, "autoLearningCheckbox").Checked = true;
            Predictor.Predict("chaton ", 1);
            Assert.Equal(new[] { "chaton" }, Predictor.Predict("chato", 1));

            // The checked words go once the deletion is confirmed.
            foreach (ListViewItem item in learned.Items) item.Checked = true;
            // After the deletion is confirmed, only chaton stays listed, and neither "a" nor "z"
            // finds a word; Concat checks both at once.
            Answering(Answer(DialogResult.Yes), () => Click(uc, "deleteButton"));
            Assert.Equal(new[] { "chaton" }, Texts(learned));
            Assert.Empty(Predictor.Predict("a", 3).Concat(Predictor.Predict("z", 3)));

            // Answered No, reinitialising changes nothing. Answered Yes, every learned word goes
            // and the file's own words stay, so "ch" finds only chat.
            Answering(Answer(DialogResult.No), () => Click(uc, "reinitButton"));
            Assert.Equal(new[] { "chaton" }, Predictor.Predict("chato", 1));
            Answering(Answer(DialogResult.Yes), () => Click(uc, "reinitButton"));
            Assert.Empty(Predictor.Predict("chato", 1));
            Assert.Empty(learned.Items);
            Assert.Equal(new[] { "chat" }, Predictor.Predict("ch", 3));
        }

        [Fact]
        public void OnItsKeyboardTypingShowsTheContextAndThePredictionsOnTheDynamicKeysInOrder()
        {
            Start(true, Words);
            // Reloading from the view editor makes the prediction keyboard current; the test reads
            // it back from the context.
            Click(Editor(ViewEditorId, ViewId, PRIVOLIATypeDescriptor.VKeyboard), "reloadKeyboardButton");
            VKeyboard kb = _ctx.CurrentKeyboard;
            // The first key of the Prediction zone is taken as the context key, and the next four
            // are the dynamic keys in zone order.
            VKey[] prediction = Keys(kb, "Prediction");
            VKey context = prediction[0];
            VKey[] dynamic = prediction.Skip(1).ToArray();
            // The last dynamic key is made the first one; the keys are given labels of their own.
            Config(ViewId)[dynamic[3]]["DynamicKeysIndex"] = -1;
            string[] own = { "ctx", "dyn1", "dyn2", "dyn3", "dyn4" };
            for (int i = 0; i < own.Length; i++) prediction[i].Current.UpLabel = own[i];

            Press(kb, "C", "H");
            Assert.Equal("ch", context.Current.UpLabel);
            // The top four for "ch" are chat 9, chant 5, chaton 5 and chien 3. chat lands on the
            // zone's last key, which was ranked first, and the rest fill the other keys in order.
            Assert.Equal(new[] { "chant", "chaton", "chien", "chat" }, dynamic.Select(k => k.Current.UpLabel));
            // A separator sends the word: the next letter starts a new context.
            Press(kb, "Space", "Z");
            // After the space, only zebre matches "z": it goes on the first-ranked key and the
            // other keys are emptied.
            Assert.Equal("z", context.Current.UpLabel);
            Assert.Equal(new[] { "", "", "", "zebre" }, dynamic.Select(k => k.Current.UpLabel));

            // Exit stops the view before it saves the context: the keys' own labels are saved.
            _ctx.ExitApplication();
            // A new context loading the saved file shows what exit wrote.
            CVKContext saved = new CVKContext();
            saved.ContextLoad(_ctx.ContextFileName);
            Assert.Equal(own, Keys(saved.CurrentKeyboard, "Prediction").Select(k => k.Current.UpLabel));
        }

        [Fact]
        public void ItsEditorStoresTheZoneModesContextKeyAndRecordedOrderedDynamicKeys()
        {
            Start(true, Words);
            Control uc = Editor(ViewEditorId, ViewId, PRIVOLIATypeDescriptor.VKeyboard);
            Click(uc, "reloadKeyboardButton");
            VKeyboard kb = _ctx.CurrentKeyboard;
            Assert.Equal("Prediction", kb.Name);
            ICVKPluginConfigAccessor config = Config(ViewId);
            VKey[] prediction = Keys(kb, "Prediction");

            Field<ComboBox>(uc, "defaultZoneComboBox").SelectedItem = "Prediction";
            // Choosing "none" removes the stored default zone instead of storing the text.
            Assert.Equal("Prediction", config[kb]["DefaultZone"]);
            Field<ComboBox>(uc, "defaultZoneComboBox").SelectedItem = "none";
            Assert.Null(config[kb]["DefaultZone"]);
            Field<ComboBox>(uc, "ShiftComboBox").SelectedItem = "Shift";
            Field<ComboBox>(uc, "CapsComboBox").SelectedItem = "Caps";
            Field<ComboBox>(uc, "AltComboBox").SelectedItem = "Alt";
            Field<ComboBox>(uc, "CtrlComboBox").SelectedItem = "Ctrl";
            Assert.Equal(new object[] { "Shift", "Caps", "Alt", "Ctrl" }, new[] { "ShiftMode", "CapsMod", "AltMode", "CtrlMode" }.Select(k => config[kb][k]));

            ComboBox contextKey = Field<ComboBox>(uc, "ContextKeyComboBox");
            // By default the first key of the Prediction zone is the selected context key.
            Assert.Same(prediction[0], contextKey.SelectedItem);
            VKey a = Keys(kb, "").First();
            contextKey.SelectedItem = a;
            // Choosing another key moves the flag: the new key holds true and the old key's entry
            // is gone, read as null.
            Assert.Equal(true, config[a]["IsContextKey"]);
            Assert.Null(config[prediction[0]]["IsContextKey"]);

            // Recording: a listed key pressed goes out, another comes in at the end.
            ListView list = Field<ListView>(uc, "DynamicsKeysListView");
            // The four dynamic keys are listed before recording. While recording, pressing a
            // listed key removes it and pressing another appends it, so after three keys remain at
            // indices 0 to 2, a gets 3.
            Assert.Equal(4, list.Items.Count);
            Click(uc, "reccordButton");
            prediction[1].Pressed();
            a.Pressed();
            Click(uc, "reccordButton");
            Assert.Null(config[prediction[1]]["DynamicKeysIndex"]);
            Assert.Equal(3, config[a]["DynamicKeysIndex"]);
            list.Items[3].Selected = true;
            Click(uc, "upButton");
            // Moving the last item up swaps it with the one before, so a goes from 3 to 2.
            Assert.Equal(2, config[a]["DynamicKeysIndex"]);
            list.Items[0].Selected = true;
            Click(uc, "DeleteButton");
            // The order was prediction[2], prediction[3], a, prediction[4]; deleting the first
            // item clears prediction[2]'s index.
            Assert.Null(config[prediction[2]]["DynamicKeysIndex"]);

            // A new panel lists the keys in their stored order.
            list = Field<ListView>(Editor(ViewEditorId, ViewId, PRIVOLIATypeDescriptor.VKeyboard), "DynamicsKeysListView");
            // A fresh panel reads the stored indices, and each item carries its key in Tag.
            Assert.Equal(new[] { prediction[3], a, prediction[4] }, list.Items.Cast<ListViewItem>().Select(i => i.Tag));
        }

        [Fact]
        public void ItsEditorOpensOnAKeyboardWithoutKeysAndFollowsAKeyboardChange()
        {
            Start(true, Words);
            Control uc = Editor(ViewEditorId, ViewId, PRIVOLIATypeDescriptor.VKeyboard);
            Click(uc, "reloadKeyboardButton");
            Assert.Equal(4, Field<ListView>(uc, "DynamicsKeysListView").Items.Count);
            // The open panel follows the new, empty current keyboard: no dynamic keys, and the
            // context key shows "none".
            _ctx.CurrentKeyboard = _ctx.Add(new VKeyboard("Empty"));
            Assert.Empty(Field<ListView>(uc, "DynamicsKeysListView").Items);
            Assert.Equal("none", Field<ComboBox>(uc, "ContextKeyComboBox").SelectedItem);
            // A panel opened directly on the keyless keyboard also shows "none".
            uc = Editor(ViewEditorId, ViewId, PRIVOLIATypeDescriptor.VKeyboard);
            Assert.Equal("none", Field<ComboBox>(uc, "ContextKeyComboBox").SelectedItem);
        }

        [Fact]
        public void ItsRecordingMovesToTheNewKeyboardAndStopsOnEveryKeyboard()
        {
            Start(true, Words);
            Control uc = Editor(ViewEditorId, ViewId, PRIVOLIATypeDescriptor.VKeyboard);
            Click(uc, "reloadKeyboardButton");
            VKeyboard prediction = _ctx.CurrentKeyboard;
            VKey k = new VKey();
            // k sits on a second keyboard, in its zone named by the empty string.
            _ctx.Add(new VKeyboard("Other")).FindOrCreateZone("").Add(k);

            // A key of the keyboard made current while recording is recorded.
            Click(uc, "reccordButton");
            // The keyboard changes while recording, and k, the first key recorded there, gets
            // index 0.
            _ctx.CurrentKeyboard = _ctx["Other"];
            k.Pressed();
            Click(uc, "reccordButton");
            Assert.Equal(0, Config(ViewId)[k]["DynamicKeysIndex"]);
            // Once stopped, typing on the first keyboard records nothing.
            _ctx.CurrentKeyboard = prediction;
            // Once recording has stopped, a press on the first keyboard must leave its four listed
            // dynamic keys unchanged.
            Press(prediction, "C");
            Assert.Equal(4, Field<ListView>(uc, "DynamicsKeysListView").Items.Count);
        }
    }
}
