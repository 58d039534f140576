namespace PRIVOLIA.StandardPlugins.WordPredictorBasic
{
    /// <summary>
    /// Entry of every Word in dictionary
    /// </summary>
    public class WordPredictionEntry
    {
        /// <summary>
        /// the word
        /// </summary>
        public string word;
        /// <summary>
        /// the frequency of using
        /// </summary>
        public int frequency;
        /// <summary>
        /// Word added by user
        /// </summary>
        public bool isUserEntry;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="word">the word</param>
        /// <param name="frequency">the frequency of use</param>
        /// <param name="userEntry">the flag userEntry for addedByUser</param>
        public WordPredictionEntry(string word, int frequency, bool userEntry)
        {
            this.word = word;
            this.frequency = frequency;
            this.isUserEntry = userEntry;
        }
    }
}
