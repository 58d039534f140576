using System.Collections.Generic;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Categories helpers.
    /// </summary>
    public interface ICVKCategoryManager
    {
        /// <summary>
        /// Gets the available categories in display order (their <see cref="PRIVOLIACategory.FlagValue">flags</see> order).
        /// </summary>
        IReadOnlyList<PRIVOLIACategory> Categories { get; }

        /// <summary>
        /// Gets a category by its name.
        /// </summary>
        /// <param name="name">Category name (must be not null, actual or runtime category).</param>
        /// <returns>The category or null if not found.</returns>
        PRIVOLIACategory this[string name] { get; }

        /// <summary>
        /// Gets a category by its flag value.
        /// </summary>
        /// <param name="category">Category flag value.</param>
        /// <returns>The category or null if not found.</returns>
        PRIVOLIACategory this[PRIVOLIAPluginCategories category] { get; }
    }
}
