using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Predicts the words that may follow a typed context.
    /// </summary>
    public interface IWordPredictorService : ICVKService
    {
        /// <summary>
        /// Returns at most <paramref name="nbResult"/> words for the context.
        /// </summary>
        string[] Predict(string context, int nbResult);

        /// <summary>
        /// Gets whether the context is cleared once a word is sent.
        /// </summary>
        bool FlushContextAfterWordSended { get; }
    }
}
