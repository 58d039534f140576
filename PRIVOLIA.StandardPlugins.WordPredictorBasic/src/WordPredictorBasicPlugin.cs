/*
 * Provides word completion from an in-memory word list kept in CompareTo order, and learns
 * finished words into it. Start ensures the config keys, loads the list named in the user config
 * from the storage folder, or the embedded default list, and Stop writes it back. Predict splits
 * the context into words, binary-searches for entries that begin with the last partial word, and
 * returns them by descending frequency then ascending length. When the context ends with a
 * separator it instead counts or inserts the finished word through FindIndex and UseWord. The
 * editor drives deleting words, switching or adding dictionary files, and resetting a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVOLIA.Kernel.Plugin;
using System.IO;

using PRIVOLIA.StandardPlugins.WordPredictorBasic.Properties;

namespace PRIVOLIA.StandardPlugins.WordPredictorBasic
{
    [PRIVOLIAPluginInfo("{4859726A-D6A8-4545-8DE7-A84A406B70C0}", PublicName = "WordPredictorBasicPlugin", Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.Disabled, Categories = new[] { "Predictors" })]
    public class WordPredictorBasicPlugin : CVKPluginBase, CVK.Services.IWordPredictorService
    {

        // The fallback name used when the configured file does not exist. The words then come from
        // the embedded resource instead of a file, and a later save writes them to this name.
        internal const string DEFAULT_DICTIONARY_NAME = "french.txt";
        #region fields
        private CVK.Services.ILogService _logger = null;
        private WordPredictionComparer _comparer = null;
        // Null until LoadDictionary runs. The binary searches in Predict and FindIndex assume the
        // list is in string.CompareTo order, and UseWord inserts at the FindIndex position so that
        // order is kept.
        private List<WordPredictionEntry> _dictionary = null;
        //Liste des mots ajouter par l'utilisateur
        private List<string> _userWordList = null;
        #endregion
        #region thread start and stop plugin methods
        // The config keys must exist before LoadDictionary reads dictionaryFileName, and the
        // comparer must exist before Predict sorts with it.
        public override void Start()
        {
            _comparer = new WordPredictionComparer();
            this.InitConfig();
            this.LoadDictionary();
            this.FlushContextAfterWordSended = true;
        }
        // Saves with user words and frequencies, so everything learned during the session is kept
        // in the current file.
        public override void Stop()
        {
            this.SaveDictionary();
        }
        #endregion
        #region initialization methods
        /// <summary>
        /// Initialization of config parameters
        /// </summary>
        internal void InitConfig()
        {
            // Gives defaults to the two keys read elsewhere. Predict casts AutoLearning to bool
            // and LoadDictionary builds its path from dictionaryFileName.
            this.AddLogLine("initialize configuration");
            this.Proxy.Config.User.TryAdd("dictionaryFileName", DEFAULT_DICTIONARY_NAME);
            this.Proxy.Config.User.TryAdd("AutoLearning", true);
        }
        #endregion
        #region service LogService
        [PRIVOLIA.Kernel.Plugin.ServiceAttribute(Requires = PluginRequirements.MustExist)]
        public CVK.Services.ILogService LogService
        {
            get
            {
                return _logger;
            }
            set
            {
                _logger = value;

            }
        }
        /// <summary>
        /// Method for add log line in log service if exist
        /// </summary>
        /// <param name="str">string added in log line</param>
        internal void AddLogLine(string str)
        {
            // The plugin name prefix is added only when a proxy is attached, and nothing is logged
            // without a log service.
            string logEntry = str;
            if (this.Proxy != null)
                logEntry = this.Proxy.PluginInfo.PublicName + "\t" + logEntry;
            if (_logger != null)
                _logger.AddLogLine(logEntry);
        }
        #endregion
        #region service implementation IWordPredictorService


        // Splits the context into runs of letters, and each separator ends the current run. For
        // example, "le chat " gives ["le", "chat", ""] and "le ch" gives ["le", "ch"]. The last
        // element is empty when the context ends with a non-letter.
        internal string[] ParseContext(string context)
        {
            List<string> resultArray = new List<string>();

            // Starting at true means a leading non-letter adds an empty first element, for example
            // " ab" gives ["", "ab"]. Consecutive separators add only one element.
            bool lettersFinded = true;
            string tempWord = string.Empty;
            foreach (char car in context.ToCharArray())
            {
                if (Char.IsLetter(car))
                {
                    tempWord += car.ToString();
                    lettersFinded = true;
                }
                else if (lettersFinded)
                {
                    resultArray.Add(tempWord);
                    tempWord = string.Empty;
                    lettersFinded = false;
                }
            }

            // The run still open at the end is added even when empty, so the result has at least
            // one element.
            resultArray.Add(tempWord);
            return resultArray.ToArray();
        }


        // Returns at most nbResult words that start with the last partial word of the context. It
        // returns none when the context ends with a separator, because that case is used for
        // learning.
        public string[] Predict(string context, int nbResult)
        {
            this.AddLogLine("Prediction for: " + context);


            string[] contextWordsArray = this.ParseContext(context);

            string word = contextWordsArray[contextWordsArray.Length - 1];

            this.AddLogLine("find words for: " + word);

            if (word == string.Empty)
            {
                // The word before the separator is the one just finished.
                this.finishedWord = contextWordsArray.Length > 1 ? contextWordsArray[contextWordsArray.Length - 2] : string.Empty;
                // Only finished words longer than two letters are learned. For example, "le " is
                // ignored while "chat " raises chat's frequency or adds it as a user word.
                if ((bool)base.Proxy.Config.User["AutoLearning"] && this.finishedWord.Length > 2)
                {
                    word = this.finishedWord;
                    this.UseWord(word);
                }
                return new String[0];
            }




            if (_dictionary.Count == 0)
                return new String[0];
            List<WordPredictionEntry> tempArray = new List<WordPredictionEntry>();

            // Binary search for any entry starting with the prefix, halving between ind_inf and
            // ind_sup by CompareTo. The loop stops on a match or when the range no longer narrows.
            int ind_inf = 0;
            int ind_sup = _dictionary.Count - 1;
            int midle = (ind_sup + ind_inf) / 2;
            while (!_dictionary[midle].word.StartsWith(word) && midle != ind_inf)
            {
                string middleWord = _dictionary[midle].word;
                if (middleWord.CompareTo(word) > 0)
                    ind_sup = midle;
                else
                    ind_inf = midle;

                midle = (ind_sup + ind_inf) / 2;
            }

            if (_dictionary[midle].word.StartsWith(word))
                tempArray.Add(_dictionary[midle]);


            // Entries sharing a prefix sit next to each other in CompareTo order, so walking up
            // and down from the match collects the whole run.
            for (int i = midle + 1; i < _dictionary.Count && (_dictionary[i].word.StartsWith(word)); i++)
            {
                tempArray.Add(_dictionary[i]);
            }
            for (int i = midle - 1; i >= 0 && (_dictionary[i].word.StartsWith(word)); i--)
            {
                tempArray.Add(_dictionary[i]);
            }

            // Groups the matches by frequency so that more used words are offered first.
            Dictionary<int, List<WordPredictionEntry>> dicTemp = new Dictionary<int, List<WordPredictionEntry>>();

            foreach (var entry in tempArray)
            {

                if (!dicTemp.ContainsKey(entry.frequency))
                {
                    dicTemp.Add(entry.frequency, new List<WordPredictionEntry>());
                }
                dicTemp[entry.frequency].Add(entry);

            }

            foreach (KeyValuePair<int, List<WordPredictionEntry>> keyVal in dicTemp)
            {
                // Inside a frequency group, shorter words come first. List.Sort is not stable, so
                // words of equal length have no fixed order.
                keyVal.Value.Sort(this._comparer);
            }


            List<KeyValuePair<int, List<WordPredictionEntry>>> resultDictionary = new List<KeyValuePair<int, List<WordPredictionEntry>>>(dicTemp);


            // nextPair is compared to firstPair, which puts the highest frequency first.
            resultDictionary.Sort(delegate(KeyValuePair<int, List<WordPredictionEntry>> firstPair,
                KeyValuePair<int, List<WordPredictionEntry>> nextPair)
            {
                return nextPair.Key.CompareTo(firstPair.Key);
            }
            );

            // Caps the count at the number of matches. For example, prefix "ch" with cheval(5),
            // chat(3), chien(3) and nbResult 2 gives group 5 [cheval], then group 3 [chat, chien],
            // and returns cheval, chat.
            int resultnb = (nbResult < tempArray.Count) ? nbResult : tempArray.Count;

            List<string> resultArray = new List<string>();

            foreach (KeyValuePair<int, List<WordPredictionEntry>> entries in resultDictionary)
            {
                foreach (WordPredictionEntry entry in entries.Value)
                {
                    resultArray.Add(entry.word);
                    if (resultArray.Count >= resultnb)
                        return resultArray.ToArray();

                }
            }

            return resultArray.ToArray();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Methode qui charge le dictionaire en mémoire
        /// </summary>
        /// 

        internal void LoadDictionary()
        {
            this._userWordList = new List<string>();
            this.AddLogLine("loading dictionary");
            try
            {
                this._dictionary = null;

                // The path is StoragePath followed directly by the configured name. A missing file
                // switches the config back to the default name and fills the list from the
                // embedded resource.
                if (!File.Exists(this.Proxy.StoragePath + this.Proxy.Config.User["dictionaryFileName"]))
                {
                    this.Proxy.Config.User["dictionaryFileName"] = DEFAULT_DICTIONARY_NAME;
                    this.LoadDefaultDictionary();
                }
                // Skipped after the default was loaded, because _dictionary is then no longer
                // null.
                if (this._dictionary == null)
                {
                    this._dictionary = new List<WordPredictionEntry>();
                    using (StreamReader reader = new StreamReader(this.Proxy.StoragePath + this.Proxy.Config.User["dictionaryFileName"]))
                    {
                        string line;

                        while ((line = reader.ReadLine()) != null)
                        {
                            // Tab-separated lines hold word, frequency and user flag. Lines
                            // without a tab are bare words with frequency 0, and a frequency or
                            // flag that does not read as one counts as 0 or false, so the word
                            // and the lines after it are still loaded.
                            if (line.Contains("\t"))
                            {
                                string[] split = line.Split('\t');
                                int frequency;
                                bool isUserEntry;
                                int.TryParse(split[1].Trim(), out frequency);
                                bool.TryParse(split.Length > 2 ? split[2].Trim() : null, out isUserEntry);
                                WordPredictionEntry entry = new WordPredictionEntry(split[0].ToLower().Trim(),
                                    frequency, isUserEntry);
                                this._dictionary.Add(entry);
                                // Entries flagged as user entries are also listed for the editor.
                                // The list was reset at the top, so words from a previous
                                // dictionary do not remain.
                                if (entry.isUserEntry)
                                    this._userWordList.Add(entry.word);
                            }

                            else
                            {
                                this._dictionary.Add(new WordPredictionEntry(line.Trim().ToLower(), 0, false));
                            }
                        }
                    }
                    this.AddLogLine(this.Proxy.Config.User["dictionaryFileName"] + " is loaded");
                }
            }
            catch (Exception e)
            {
                // Errors are only logged. _dictionary keeps whatever lines were read before the
                // failure.
                this.AddLogLine("Error on wordPredictionPlugin.loadDictionary " + '\n' +'\t'+ e.ToString());
            }
        }
        /// <summary>
        /// Méthode qui charge le dictionnaire par défaut
        /// </summary>
        internal void LoadDefaultDictionary()
        {
            // Splits the embedded text on '\n'. Trim removes any trailing '\r', and each element
            // becomes a lower-cased word with frequency 0 that is not a user entry.
            this._dictionary = new List<WordPredictionEntry>();
            foreach (string element in Resources.dictionary.Split('\n'))
            {
                this._dictionary.Add(new WordPredictionEntry(element.Trim().ToLower(), 0, false));
            }
        }
        /// <summary>
        /// Get userWordList
        /// </summary>
        internal List<string> UserWordList
        {
            get
            {
                // Loads on first access so the editor can show learned words before Start has run.
                if (this._dictionary == null)
                    this.LoadDictionary();
                // Sorts the list in place and returns that same list, not a copy.
                this._userWordList.Sort();
                return this._userWordList;
            }
        }
        /// <summary>
        /// Delete word in dictionary
        /// </summary>
        /// <param name="word"></param>
        internal void deleteWord(string word)
        {
            int index = -1;
            // The word is located by the binary search and removed from both the word list and the
            // learned-word list, if present.
            if (this.FindIndex(word, ref index))
                this._dictionary.RemoveAt(index);
            if (this._userWordList.Contains(word))
                this._userWordList.Remove(word);
        }
        /// <summary>
        /// Save dictionary in file
        /// </summary>
        internal void SaveDictionary()
        {
            // Keeps frequencies and user flags, as Stop and a dictionary switch need.
            this.SaveDictionary(true);
        }
        /// <summary>
        /// Save dictionary in file
        /// </summary>
        /// <param name="saveUser">false if the use of user's words is forbidden</param>
        internal void SaveDictionary(bool saveUser)
        {
            this.AddLogLine(this.Proxy.Config.User["dictionaryFileName"] + " saving");

            try
            {
                using (StreamWriter writer = new StreamWriter(this.Proxy.StoragePath + this.Proxy.Config.User["dictionaryFileName"]))
                {
                    foreach (WordPredictionEntry entry in this._dictionary)
                    {
                        // With saveUser false, user entries are dropped and every other word is
                        // written with frequency 0 and False. Reloading that file gives back the
                        // bare list.
                        if (!saveUser && !entry.isUserEntry)
                        {
                            writer.WriteLine(entry.word + "\t" + 0 + "\t" + false);
                        }
                        else if (saveUser)
                        {
                            writer.WriteLine(entry.word + "\t" + entry.frequency + "\t" + entry.isUserEntry);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                this.AddLogLine(this.Proxy.Config.User["dictionaryFileName"] + " saving " + '\n' + '\t' + e.ToString());
            }
        }
        /// <summary>
        /// Recherche de l'emplacement du mot dans le dictionnaire et récupération de l'emplacement
        /// </summary>
        /// <param name="word">word find in dictionary</param>
        /// <param name="midle">index of middle of search area and index of word if find</param>
        /// <returns>if the word is find</returns>
        internal bool FindIndex(string word, ref int midle)
        {
            // Example with [a, c, e] and "d": midle 1 "c" < "d" gives start 2; midle 2 "e" > "d"
            // gives end 2; the loop ends and midle is 2, so an insert gives [a, c, d, e].
            int start = 0;
            int end = this._dictionary.Count;

            // Searches [start, end). On a miss, midle ends as the index where the word would be
            // inserted to keep the list sorted, which UseWord uses as its insert position.
            while (end > start)
            {
                double index = (end + start) / 2;
                midle = (int)Math.Floor(index);

                string middleWord = this._dictionary[midle].word;
                if (middleWord.CompareTo(word) > 0)
                    end = midle;
                else if (middleWord.CompareTo(word) < 0)
                    start = midle + 1;
                else
                    return true;

            }
            midle = start;
            return false;
        }
        /// <summary>
        /// ajoute un nouveau fichier au dossier des fichiers de dictionnaires utilisable
        /// </summary>
        /// <param name="path"></param>
        internal void AddNewFile(string path)
        {
            // Only the file name of the source path is kept. An existing file of that name is left
            // untouched and only logged.
            if (!File.Exists(this.Proxy.StoragePath + Path.GetFileName(path)))
            {
                File.Copy(path, this.Proxy.StoragePath + Path.GetFileName(path));
                this.AddLogLine(path + " file added");
            }
            else
            {
                this.AddLogLine(path + " file already exist");
            }
        }
        /// <summary>
        /// ReInitialize dictionary to origin
        /// </summary>
        internal void RinitDictionary()
        {
            // A stopped plugin may have no list in memory, so the current file is read before it
            // is rewritten without learned data and read again.
            if (!this.Proxy.IsRunning)
            {
                this.LoadDictionary();
            }
            this.SaveDictionary(false);
            this.LoadDictionary();
            this.AddLogLine(this.Proxy.Config.User["dictionaryFileName"] +" rinitialized");
        }
        /// <summary>
        /// Method who find all chars used in dictionary
        /// </summary>
        /// <returns>all chars used</returns>
        internal string findAllCharsUsed()
        {
            // Starts from the 26 lower-case ASCII letters and appends every other character found
            // in the words, in first-seen order. For example, "été" adds 'é'.
            string charsUsed = "abcdefghijklmnopqrstuvwxyz";
            foreach (WordPredictionEntry entry in this._dictionary)
            {
                foreach (char c in entry.word.ToCharArray())
                {
                    if (!charsUsed.Contains(c.ToString()))
                    {
                        charsUsed += c.ToString();
                    }
                }
            }
            return charsUsed;
        }
        internal void UseWord(string word)
        {
            int index = -1;
            // On a hit index is the word's position. On a miss it is the sorted insert position,
            // as FindIndex returns it.
            bool wordFound = this.FindIndex(word, ref index);
            this.AddLogLine("useWord: word -> " + word + " ,index -> " + index + ", wordFound -> " + wordFound);
            if (wordFound)
            {
                this._dictionary[index].frequency++;
                this.AddLogLine(word + "  frenquency increase");
            }
            else
            {
                // The new word is inserted where FindIndex keeps the list sorted. It is flagged
                // as a user entry with frequency 1, so it is saved and listed as a learned word.
                this._dictionary.Insert(index, new WordPredictionEntry(word, 1, true));
                this._userWordList.Add(word);
                this.AddLogLine(word + "  added to current dictionary");
            }
        }
        internal string[] DictionaryList
        {
            get
            {
                List<string> result = new List<string>();
                // Lists every file in the storage folder by name, whatever its extension, so any
                // file there can be chosen as a dictionary.
                foreach (var path in Directory.GetFiles(this.Proxy.StoragePath))
                {
                    result.Add(Path.GetFileName(path));
                }

                return result.ToArray();
            }
        }

        // The last word completed in the context, set by Predict when the context ends with a
        // separator.
        private string finishedWord = string.Empty; 

        #endregion
        #region Implements IWordPredictorService

        // Set to true in Start and exposed through the word predictor service.
        public bool FlushContextAfterWordSended
        {
            get;
            private set;
        }

        #endregion

    }
}
