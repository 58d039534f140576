using System;
using System.Xml;
using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Base of the context objects that read and write themselves as XML, together with the
    /// plugin data the shared dictionary holds for them.
    /// </summary>
    public abstract class XmlContextSerializable
    {
        /// <summary>
        /// Reads the object from its element; the reader stands on the start element and ends
        /// after the end element.
        /// </summary>
        internal abstract bool Read( XmlReader r, SharedDictionaryReader dicReader );

        /// <summary>
        /// Writes the object as one element.
        /// </summary>
        internal abstract void Write( XmlWriter w, SharedDictionaryWriter dicWriter );
    }
}
