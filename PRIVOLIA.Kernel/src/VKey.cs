/*
 * Models one virtual key that holds one actual key per keyboard mode, with the default actual key
 * stored under the Empty mode. Current resolves which actual key applies to the keyboard's active
 * mode. Push, Release and Pressed raise the key's own events and then forward them to its zone,
 * carrying the commands of that actual key and a repeat counter. Mode renames and removals rebuild
 * the mode dictionary, and Write/Read/Import move the key and its plugin data to and from XML.
 * Most members need the key to have a zone, set through SetIndex, before they are used.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;

using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// 虚拟键
    /// </summary>
    public class VKey : XmlContextSerializable
    {
        /// <summary>
        /// 包含的实际键（即在各个模式下的实际样式）
        /// </summary>
        Dictionary<VKeyboardMode, VActualKey> _actuals;
        /// <summary>
        /// 默认虚拟键
        /// </summary>
        VActualKey _default;
        /// <summary>
        /// 所属区域
        /// </summary>
        VKeyboardZone _zone;
        /// <summary>
        /// 当前索引位置
        /// </summary>
        int _index;
        /// <summary>
        /// 按键重复触发的次数
        /// </summary>
        int _repeatCount;
        /// <summary>
        /// 只是标识当前是否为按下状态
        /// </summary>
        bool _isDown;
        /// <summary>
        /// Holds the current actual-key layout captured by Snap(true), so that the matching
        /// Snap(false) can tell whether it changed in between.
        /// </summary>
        VActualKeyLayout _exActual;

        /// <summary>
        /// 虚拟键属性变化时触发。
        /// </summary>
        public event VKeyPropertyEventHandler KeyPropertyChanged;
        /// <summary>
        /// 当虚拟键附加了一个新的实际键时触发
        /// </summary>
        public event VActualKeyEventHandler ActualKeyAdded;
        /// <summary>
        /// 当实际键被移除时触发。
        /// </summary>
        public event VActualKeyEventHandler ActualKeyRemoved;
        /// <summary>
        /// 虚拟键被松开时触发。
        /// </summary>
        public event VKeyInteractionEventHandler KeyUp;
        /// <summary>
        /// 虚拟键被按下时触发。
        /// </summary>
        public event VKeyInteractionEventHandler KeyDown;
        /// <summary>
        /// 虚拟键被按下并松开后触发。
        /// </summary>
        public event VKeyInteractionEventHandler KeyPressed;

        /// <summary>
        /// 创建一个新的VKey实例。
        /// </summary>
        public VKey()
        {
            //自动创建一个空的actual
            _default = new VActualKey( this, string.Empty );
            _actuals = new Dictionary<VKeyboardMode, VActualKey>();
            // The default is registered under the Empty mode, so the dictionary is never empty and
            // Empty lookups find the default. The Default setter keeps this pairing.
            _actuals[VKeyboardMode.Empty] = _default;
        }

        /// <summary>
        /// Resolves the actual key for a mode, possibly a combined one. An exact entry wins.
        /// Otherwise each '+' part is tried alone in written order, and the first part that has an
        /// entry is used. For example, "Shift+Alt" with no exact entry falls back to the "Shift"
        /// entry, or to the "Alt" entry if "Shift" has none, and finally to the default.
        /// </summary>
        VActualKey GetActualKey( VKeyboardMode m )
        {
            VActualKey ak;
            if( !_actuals.TryGetValue( m, out ak ) )
            {
                foreach( string mode in m.ToString().Split( '+' ) )
                {
                    if( _actuals.TryGetValue( new VKeyboardMode( mode ), out ak ) ) return ak;
                }
                ak = _default;
            }
            return ak;
        }

        /// <summary>
        /// Sets zone and position together, with no checks and no events. OnRemove calls it with
        /// null and 0 to detach the key.
        /// </summary>
        internal void SetIndex( VKeyboardZone newZone, int i )
        {
            _zone = newZone;
            _index = i;
        }

        /// <summary>
        /// 获取或设置这个虚拟键在键盘中的索引。
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                // Without a zone there is nothing to move within. Setting the current value does
                // nothing, and a real change is delegated to the zone's Move instead of writing
                // _index here.
                if( _zone == null ) throw new InvalidOperationException( "Index can not be set if the key is not in a Zone" );
                if( value != _index ) _zone.Move( this, value );
            }
        }

        /// <summary>
        /// 获取关联的<see cref="VKeyboardLayoutZone"/>中对应的布局元素。
        /// </summary>
        public VKeyLayout CurrentLayout
        {
            get
            {
                // Unlike X, Y, W, H and Rect, this returns null rather than throwing when the key
                // has no zone.
                return _zone != null ? _zone.CurrentLayout[Index] : null;
            }
        }

        /// <summary>
        /// 在此虚拟键上实施下压：这将会触发相应的KeyDown事件并执行当前<see cref="VKeyboard.CurrentMode">激活模式</see>的<see cref="VActualKey.OnKeyDownCommands">OnKeyDownCommands</see>.
        /// </summary>
        public void Push()
        {
            _isDown = true;
            // Post-increment: the first Push passes 0 as the repeat count, and each further Push
            // while the key is held passes 1, 2 and so on. Needs a zone, because _zone is
            // dereferenced.
            OnKeyDown( new VKeyInteractionEventArgs( _zone.VKeyboard, this, Current.OnKeyDownCommands, _repeatCount++ ) );
        }

        /// <summary>
        /// 在此虚拟键上实施弹起：这将会触发相应的KeyUp事件并执行当前<see cref="VKeyboard.CurrentMode">激活模式</see>的<see cref="VActualKey.OnKeyUpCommands">OnKeyUpCommands</see>.
        /// </summary>
        /// <param name="doPressed"><c>true</c>则在触发KeyUp事件后再触发KeyPressed事件，否则就只触发KeyUp事件</param>
        public void Release( bool doPressed )
        {
            // Release does nothing unless a Push happened first, so unmatched releases raise no
            // events.
            if( _isDown )
            {
                // KeyUp and KeyPressed both receive the count reached by the pushes. For example,
                // after three Push calls both get 3. The count and the down flag are then reset.
                OnKeyUp( new VKeyInteractionEventArgs( _zone.VKeyboard, this, Current.OnKeyUpCommands, _repeatCount ) );
                if( doPressed ) OnKeyPressed( new VKeyInteractionEventArgs( _zone.VKeyboard, this, Current.OnKeyPressedCommands, _repeatCount ) );
                _repeatCount = 0;
                _isDown = false;
            }
        }

        /// <summary>
        /// 直接触发<see cref="KeyPressed"/>事件，并执行当前<see cref="VKeyboard.CurrentMode">激活模式</see>的<see cref="VActualKey.OnKeyPressedCommands">OnKeyPressedCommands</see>.
        /// </summary>
        public void Pressed()
        {
            // Pre-increment: on a fresh key this passes 1, where Push would pass 0. It neither
            // sets _isDown nor resets the count, so consecutive Pressed calls pass 1, 2, 3 until a
            // Release that follows a Push clears it.
            OnKeyPressed( new VKeyInteractionEventArgs( _zone.VKeyboard, this, Current.OnKeyPressedCommands, ++_repeatCount ) );
        }

        /// <summary>
        /// 只是返回一个描述当前虚拟键状态的字符串。Debug用途
        /// </summary>
        public string DisplayLabel { get { return String.Format( "{0} - {1}", _index, _isDown ? Current.DownLabel : Current.UpLabel ); } }

        /// <summary>
        /// 等价于 <c>_zone.CurrentLayout[Index].X;</c>
        /// </summary>
        public int X
        {
            get
            {
                // Each geometry getter reads the current layout entry of the zone at this key's
                // index, and throws when the key is not in a zone.
                if( _zone == null ) throw new InvalidOperationException( "Layout info exist only if the key is in a Zone" );
                return _zone.CurrentLayout[Index].X;
            }
        }
        /// <summary>
        /// 等价于 <c>_zone.CurrentLayout[Index].Y;</c>
        /// </summary>
        public int Y
        {
            get
            {
                if( _zone == null ) throw new InvalidOperationException( "Layout info exist only if the key is in a Zone" );
                return _zone.CurrentLayout[Index].Y;
            }
        }
        /// <summary>
        /// 等价于 <c>_zone.CurrentLayout[Index].W;</c>
        /// </summary>
        public int W
        {
            get
            {
                if( _zone == null ) throw new InvalidOperationException( "Layout info exist only if the key is in a Zone" );
                return _zone.CurrentLayout[Index].W;
            }
        }
        /// <summary>
        /// 等价于 <c>_zone.CurrentLayout[Index].H;</c>
        /// </summary>
        public int H
        {
            get
            {
                if( _zone == null ) throw new InvalidOperationException( "Layout info exist only if the key is in a Zone" );
                return _zone.CurrentLayout[Index].H;
            }
        }
        /// <summary>
        /// 等价于 <c>_zone.CurrentLayout[Index].Rect;</c>
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                if( _zone == null ) throw new InvalidOperationException( "Layout info exist only if the key is in a Zone" );
                // A single layout lookup supplies all four values of the rectangle.
                VKeyLayout kl = _zone.CurrentLayout[Index];
                return new Rectangle( kl.X, kl.Y, kl.W, kl.H );
            }
        }

        /// <summary>
        /// 获取或设置与此虚拟键相关联的缺省实际键。缺省实际键不与任何模式相关联。
        /// </summary>
        public VActualKey Default
        {
            get { return _default; }
            // The default is also the entry of the Empty mode (see the constructor).
            set { _default = value; _actuals[VKeyboardMode.Empty] = value; }
        }

        /// <summary>
        /// 获取此虚拟键与激活模式相关联的实际键.
        /// 如果没有关联的实际键, 则会获取缺省实际键 <see cref="Default"/>。
        /// </summary>
        public VActualKey Current
        {
            get
            {
                // Without a zone or a keyboard the default is returned. Otherwise the active mode
                // is resolved with the partial-mode fallback of GetActualKey.
                return (_zone != null && _zone.VKeyboard != null) ? GetActualKey( _zone.Keyboard.CurrentMode ) : _default;
            }
        }

        /// <summary>
        /// 返回<see cref="Current"/>的Up标签。
        /// </summary>
        /// <returns></returns>
        public override string ToString() { return Current.UpLabel; }

        /// <summary>
        /// 获取与指定的模式相关联的实际键,
        /// 如果没有找到, 则会返回<c>null</c>。
        /// </summary>
        public VActualKey this[VKeyboardMode m]
        {
            get
            {
                // Exact lookup only, without the fallback that Current uses, so a missing mode
                // gives null.
                VActualKey a;
                _actuals.TryGetValue( m, out a );
                return a;
            }
            // A null value is ignored. Dictionary.Add throws when the mode already has an entry,
            // and no ActualKeyAdded event is raised.
            internal set { if( value != null ) _actuals.Add( m, value ); }
        }

        /// <summary>
        /// 获取虚拟键所对应的全部实际键.
        /// </summary>
        public ICollection<VActualKey> ActualKeys { get { return _actuals.Values; } }

        /// <summary>
        /// 获取与指定的模式相关联的实际键,
        /// 如果不存在则立即创建并触发相应事件。
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public VActualKey FindOrCreate( VKeyboardMode m )
        {
            VActualKey ak;
            // Creates only when the exact mode is missing, so repeated calls return the same
            // instance.
            if( !_actuals.TryGetValue( m, out ak ) )
            {
                // Mode names are checked only when the key sits in a zone of a keyboard that has
                // modes. A detached key accepts any mode.
                if( _zone != null && _zone.VKeyboard != null && _zone.VKeyboard.Modes != null )
                {
                    foreach( string mode in m.ToString().Split( '+' ) )
                    {
                        // Every part must be a known mode: with keyboard modes {Shift, Alt},
                        // "Shift+Ctrl" throws on "Ctrl" and nothing is added.
                        if( !_zone.Keyboard.Modes.Contains( mode ) )
                            throw new ArgumentException( "Can not add ActualKey for non-existent mode (" + mode + ") in keyboard (" + _zone.Keyboard.Name + ") of this key (index : " + _index + ")" );
                    }
                }
                ak = new VActualKey( this, m );
                _actuals.Add( m, ak );
                // The key's own ActualKeyAdded event fires only when it is in a zone, and the zone
                // is told only when that zone also has a keyboard.
                if( _zone != null )
                {
                    VActualKeyEventArgs e = new VActualKeyEventArgs( this, ak );
                    if( ActualKeyAdded != null ) ActualKeyAdded( this, e );
                    if( _zone.VKeyboard != null ) _zone.OnActualKeyAdded( e );
                }
            }
            return ak;
        }

        /// <summary>
        /// 获取与指定的模式相关联的实际键,
        /// 如果不存在则会返回<c>null</c>。
        /// 这个方法等价于 <see cref="Item(VKeyboardMode)">this[m]</see>.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public VActualKey Find( VKeyboardMode m )
        {
            return this[m];
        }

        /// <summary>
        /// 移除一个实际键（缺省实际键可不能被移除）。
        /// </summary>
        /// <param name="ak"></param>
        public void Remove( VActualKey ak )
        {
            // The default cannot be removed, because it must stay under the Empty mode.
            if( ak == _default ) throw new ArgumentException( "Can not remove default VActualKey from Key" );
            // The entry is looked up by the actual key's VMode. When that mode is absent nothing
            // is removed and no event fires.
            if( _actuals.ContainsKey( ak.VMode ) )
            {
                _actuals.Remove( ak.VMode );
                OnActualKeyRemoved( ak );
            }
        }

        /// <summary>
        /// Used in pairs: Snap(true) records the layout's current actual layout, and Snap(false)
        /// raises a "layout" property change only if a different object is now current (a reference
        /// comparison). It then clears the snapshot.
        /// </summary>
        internal void Snap( bool pre )
        {
            if( pre ) _exActual = CurrentLayout.Current;
            else
            {
                if( _exActual != CurrentLayout.Current )
                {
                    OnKeyPropertyChanged();
                    _exActual = null;
                }
            }
        }

        internal void RemoveConfig( SharedDictionary dic )
        {
            // Each actual key removes its own shared-dictionary entries before this key's entries
            // are removed.
            foreach( VActualKey ak in _actuals.Values ) ak.RemoveConfig( dic );
            dic.Remove( this, true );
        }
        internal void OnRemove()
        {
            Debug.Assert( _zone != null );
            // The keyboard is notified while the zone is still set, and only after that is the key
            // detached.
            VKeyboard kb = _zone.VKeyboard;
            if( kb != null ) kb.OnKeyRemoved( this );
            SetIndex( null, 0 );
        }

        internal void OnInsert()
        {
            Debug.Assert( _zone != null );
            // Relies on the zone having been set beforehand. The keyboard is notified only when
            // the zone belongs to one.
            if( _zone.VKeyboard != null ) _zone.VKeyboard.OnKeyAdded( this );
        }

        /// <summary>
        /// Rebuilds the dictionary because the modes used as keys change. Each renamed mode is
        /// re-hashed under its new value in the clone. For example, renaming "Shift" to "Maj" turns
        /// the "Alt+Shift" entry into "Alt+Maj", and the actual key is told as well. The default
        /// entry is copied as it is.
        /// </summary>
        internal void OnRenameMode( string previousMode, string newMode )
        {
            Dictionary<VKeyboardMode, VActualKey> actualsClone = new Dictionary<VKeyboardMode, VActualKey>();
            foreach( KeyValuePair<VKeyboardMode, VActualKey> kv in _actuals )
            {
                VKeyboardMode m = kv.Key;
                VActualKey ak = kv.Value;
                if( ak != _default )
                {
                    if( m.HasMode( previousMode ) )
                    {
                        ak.OnRenameMode( previousMode, newMode );
                        m.AddOne( newMode );
                        m.RemoveOne( previousMode );
                    }
                    actualsClone[m] = ak;
                }
                else actualsClone[m] = ak;
            }
            _actuals = actualsClone;
        }

        /// <summary>
        /// Shortcut that names the changed property "layout", as used by Snap and by the paste
        /// methods.
        /// </summary>
        internal void OnKeyPropertyChanged()
        {
            OnKeyPropertyChanged( new VKeyPropertyEventArgs( this, "layout" ) );
        }
        internal void OnKeyPropertyChanged( VKeyPropertyEventArgs e )
        {
            // Subscribers on the key are called first, then the zone propagates the change.
            if( KeyPropertyChanged != null ) KeyPropertyChanged( this, e );
            if( _zone != null ) _zone.OnKeyPropertyChanged( e );
        }
        /// <summary>
        /// The interaction dispatchers dereference _zone without a check. They forward to the zone
        /// only when that zone belongs to a keyboard.
        /// </summary>
        void OnKeyDown( VKeyInteractionEventArgs e )
        {
            if( KeyDown != null ) KeyDown( this, e );
            if( _zone.VKeyboard != null ) _zone.OnKeyDown( e );
        }
        void OnKeyPressed( VKeyInteractionEventArgs e )
        {
            if( KeyPressed != null ) KeyPressed( this, e );
            if( _zone.VKeyboard != null ) _zone.OnKeyPressed( e );
        }
        void OnKeyUp( VKeyInteractionEventArgs e )
        {
            if( KeyUp != null ) KeyUp( this, e );
            if( _zone.VKeyboard != null ) _zone.OnKeyUp( e );
        }
        internal void OnRemoveMode( VKeyboardMode m )
        {
            VActualKey ak;
            // The entry for exactly the removed mode goes first, with its removal event.
            if( _actuals.ContainsKey( m ) )
            {
                ak = _actuals[m];
                _actuals.Remove( m );
                OnActualKeyRemoved( ak );
            }
            // Each remaining entry, except the default, has the removed mode stripped from its
            // key. It survives only if something is left and its actual key's Mode does not
            // contain the removed name. For example, removing "Shift" drops "Shift+Alt" and keeps
            // "Alt". Survivors are re-keyed under the stripped mode.
            Dictionary<VKeyboardMode, VActualKey> actualsClone = new Dictionary<VKeyboardMode, VActualKey>();
            foreach( KeyValuePair<VKeyboardMode, VActualKey> kv in _actuals )
            {
                VKeyboardMode clonedMode = kv.Key;
                ak = kv.Value;
                if( ak != _default )
                {
                    clonedMode.Remove( m.ToString() );
                    if( clonedMode != VKeyboardMode.Empty )
                    {
                        if( ak.Mode.Contains( m.ToString() ) ) OnActualKeyRemoved( ak );
                        else actualsClone[clonedMode] = kv.Value;
                    }
                    else
                    {
                        OnActualKeyRemoved( ak );
                    }
                }
                else actualsClone[clonedMode] = kv.Value;
            }
            _actuals = actualsClone;
        }

        /// <summary>
        /// Removal events are raised only when the key is in a zone. The zone is told even without
        /// a keyboard, unlike the interaction events.
        /// </summary>
        void OnActualKeyRemoved( VActualKey ak )
        {
            if( _zone != null )
            {
                VActualKeyEventArgs e = new VActualKeyEventArgs( this, ak );
                if( ActualKeyRemoved != null ) ActualKeyRemoved( this, e );
                _zone.OnActualKeyRemoved( e );
            }
        }

        /// <summary>
        /// 获取包含此虚拟键的虚拟键盘上下文。如果<see cref="VKeyboardZone"/>还没有被附加到任何虚拟键盘上，则返回<c>null</c>。
        /// 等价于 <c>VKeyboardZone.PRIVOLIAContext</c> .
        /// </summary>
        public CVKContext PRIVOLIAContext { get { return _zone != null ? _zone.PRIVOLIAContext : null; } }
        /// <summary>
        /// Same as <see cref="PRIVOLIAContext"/>.
        /// </summary>
        public CVKContext CVKContext { get { return PRIVOLIAContext; } }
        /// <summary>
        /// 获取<see cref="VKeyboardZone"/> 属性所附加到的虚拟键盘。
        /// 等价于 <c>VKeyboardZone.VKeyboard</c> .
        /// </summary>
        public VKeyboard VKeyboard { get { return _zone != null ? _zone.VKeyboard : null; } }
        /// <summary>
        /// 获取包含此虚拟键的虚拟键区域。如果虚拟键还不在任何虚拟键区域内，则返回<c>null</c>。
        /// </summary>
        public VKeyboardZone VKeyboardZone { get { return _zone; } }

        /// <summary>
        /// Serializes the key, then, for each layout of the keyboard, a comment naming the layout
        /// followed by this key's geometry from the same-named zone at the same index. Needs the
        /// key to be attached to a keyboard.
        /// </summary>
        public string Copy()
        {
            using( ContextElementWriter writer = ContextElementWriter.Create( PRIVOLIAContext, "VKey" ) )
            {
                writer.Write( this );
                foreach( VKeyboardLayout l in VKeyboard.Layouts )
                {
                    writer.WriteComment( "VKeyboardLayoutName", l.Name );
                    writer.Write( l.FindZone( VKeyboardZone.Name )[Index] );
                }
                return writer.Flush();
            }
        }

        /// <summary>
        /// Mirrors Copy: the key is imported with only the zone keyboard's modes and added to the
        /// zone, which gives it its index. Each layout-name comment is then matched to a layout of
        /// the target keyboard, and the geometry is written into that layout's slot at the new
        /// index.
        /// </summary>
        public static void Paste( string xContent, VKeyboardZone z )
        {
            using( ContextElementReader reader = ContextElementReader.Create( z.PRIVOLIAContext, xContent ) )
            {
                VKey vk = new VKey();
                reader.ImportVKey( vk, z.Keyboard.Modes );
                z.Add( vk );

                while( !reader.End )
                {
                    string layoutName = reader.ReadNextComment( "VKeyboardLayoutName" );
                    if( layoutName != null )
                    {
                        // A layout name that the target keyboard lacks is skipped by moving to the
                        // next element, so its geometry is not applied.
                        VKeyboardLayout layout = z.Keyboard.Layouts[layoutName];
                        if( layout != null )
                        {
                            VKeyboardLayoutZone layoutZone = layout.FindZone( z.Name );
                            VKeyLayout vkl = layoutZone[vk.Index];
                            reader.ImportVKeyLayout( vkl, vk.Index );
                        }
                        else
                        {
                            reader.ReadToNextElement();
                        }
                    }
                }
                // The key was added without its layouts: those who show it read them now.
                vk.OnKeyPropertyChanged();
            }

        }

        /// <summary>
        /// Same steps as Paste, but the key is created outside the reader scope so the caller gets
        /// the inserted instance back.
        /// </summary>
        public static VKey PasteAndGetVKey( string xContent, VKeyboardZone z )
        {
            VKey vk = new VKey();
            using( ContextElementReader reader = ContextElementReader.Create( z.PRIVOLIAContext, xContent ) )
            {
                reader.ImportVKey( vk, z.Keyboard.Modes );
                z.Add( vk );

                while( !reader.End )
                {
                    string layoutName = reader.ReadNextComment( "VKeyboardLayoutName" );
                    if( layoutName != null )
                    {
                        VKeyboardLayout layout = z.Keyboard.Layouts[layoutName];
                        if( layout != null )
                        {
                            VKeyboardLayoutZone layoutZone = layout.FindZone( z.Name );
                            VKeyLayout vkl = layoutZone[vk.Index];
                            reader.ImportVKeyLayout( vkl, vk.Index );
                        }
                        else
                        {
                            reader.ReadToNextElement();
                        }
                    }
                }
                vk.OnKeyPropertyChanged();
            }
            return vk;
        }


        /// <summary>
        /// 获取包含此虚拟键的虚拟键区域。如果虚拟键还不在任何虚拟键区域内，则返回<c>null</c>。
        /// </summary>
        [Obsolete( "For naming standardization purpose, please use the property named like the Type you want to access", false )]
        public VKeyboardZone Zone { get { return _zone; } }

        /// <summary>
        /// Like Read, but actual keys for modes the keyboard lacks are skipped. For example, with
        /// modes {Shift, Alt}, an entry "Shift+Ctrl" is skipped while "Alt" is created. Throws when
        /// modes is null.
        /// </summary>
        internal bool Import( XmlReader r, SharedDictionaryReader dicReader, IReadOnlyList<string> modes )
        {
            if( modes == null ) throw new InvalidOperationException( "Modes can't be null" );
            Debug.Assert( r.Name == "Key" );
            r.Read();
            dicReader.ReadPluginData( r, this );
            r.ReadStartElement( "ActualKeys" );
            while( r.IsStartElement() )
            {
                string mode = r.GetAttribute( "Mode" );

                // GetAttribute gives null for a missing attribute, so an empty string means the
                // default and null means an element that is stepped over with a single Read.
                if( mode == String.Empty ) _default.Read( r, dicReader );
                else if( mode != null )
                {
                    bool allModesExist = true;
                    string[] arr = mode.Split( '+' );
                    foreach( String s in arr )
                    {
                        if( !modes.Contains( s ) )
                        {
                            allModesExist = false;
                        }
                    }
                    if( allModesExist )
                    {
                        VActualKey ak = FindOrCreate( new VKeyboardMode( mode ) );
                        if( !r.IsEmptyElement ) ak.Read( r, dicReader );
                        else r.Read();
                    }
                    else
                    {
                        // 测试了好几次，在这种情况下它是空节点.
                        // 但为了安全起见，做一个跳过容错
                        if( !r.IsEmptyElement )
                        {
                            // Skipping a non-empty element reads forward until a node named
                            // "ActualKey", taken as its end tag, and then one node past it.
                            r.Read();
                            while( r.Name != "ActualKey" )
                                r.Read();
                            r.Read();
                        }
                        else r.Read();
                    }
                }
                else
                {
                    r.Read();
                }
            }
            // Closes ActualKeys and then Key, leaving the reader after this key.
            r.ReadEndElement();
            r.ReadEndElement(); //end </Key>
            return true;
        }

        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "Key" );
            dicWriter.WritePluginData( w, this );
            w.WriteStartElement( "ActualKeys" );
            // The default is written as well, because it is stored in _actuals under the Empty
            // mode.
            foreach( VActualKey ak in _actuals.Values )
            {
                ak.Write( w, dicWriter );
            }
            w.WriteEndElement(); //Endof    </ActualKeys>  
            w.WriteEndElement(); //End of  </key>
        }
        /// <summary>
        /// No filtering by keyboard modes here: any non-empty mode goes to FindOrCreate, which
        /// validates only when the key is attached to a keyboard with modes.
        /// </summary>
        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "Key" );
            r.Read();
            dicReader.ReadPluginData( r, this );
            r.ReadStartElement( "ActualKeys" );
            while( r.IsStartElement() )
            {
                string mode = r.GetAttribute( "Mode" );
                if( mode == String.Empty ) _default.Read( r, dicReader );
                else
                {
                    VActualKey ak = FindOrCreate( new VKeyboardMode( r.GetAttribute( "Mode" ) ) );
                    if( !r.IsEmptyElement ) ak.Read( r, dicReader );
                    else r.Read();
                }
            }
            r.ReadEndElement();
            r.ReadEndElement(); //end </Key>
            return true;
        }

    }

    /// <summary>
    /// 带虚拟键和虚拟键对应的实际键的事件。
    /// </summary>
    public class VActualKeyEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// 虚拟键.
        /// </summary>
        public readonly VKey Key;
        /// <summary>
        /// 虚拟键对应的实际键.
        /// </summary>
        public readonly VActualKey ActualKey;

        /// <summary>
        /// The keyboard is taken from the key when the event is built, and is null for a key
        /// outside a zone or a zone without a keyboard.
        /// </summary>
        internal VActualKeyEventArgs( VKey k, VActualKey ak )
            : base( k.VKeyboard )
        {
            Key = k;
            ActualKey = ak;
        }
    }

    /// <summary>
    /// 带虚拟键和虚拟键对应的布局信息的事件。
    /// </summary>
    public class VActualKeyLayoutEventArgs : VKeyboardEventArgs
    {
        /// <summary>
        /// 虚拟键.
        /// </summary>
        public readonly VKey Key;
        /// <summary>
        /// 虚拟键对应的实际键的布局信息.
        /// </summary>
        public readonly VActualKeyLayout ActualKeyLayout;

        /// <summary>
        /// As with VActualKeyEventArgs, the keyboard is read from the key when the event is built
        /// and can be null.
        /// </summary>
        internal VActualKeyLayoutEventArgs( VKey k, VActualKeyLayout akl )
            : base( k.VKeyboard )
        {
            Key = k;
            ActualKeyLayout = akl;
        }
    }
}
