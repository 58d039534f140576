/*
 * Orders word prediction entries by word length alone, shorter first, so Predict can sort the
 * entries that share one frequency. Words of equal length compare as 0 whatever their letters.
 */
using System.Collections.Generic;

namespace PRIVOLIA.StandardPlugins.WordPredictorBasic
{
    public class WordPredictionComparer : IComparer<WordPredictionEntry>
    {
        /// <summary>
        /// compare 2 Word by size
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        #region IComparer<WordPredictionEntry> Membres
        public int Compare(WordPredictionEntry x, WordPredictionEntry y)
        {
            if (x.word.Length > y.word.Length)
                return 1;
            if (x.word.Length < y.word.Length)
                return -1;
            return 0;
        }

        #endregion
    }
}
