namespace PRIVOLIA.StandardPlugins {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PointerDeviceRadarResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PointerDeviceRadarResource() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CVK.StandardPlugins.PointerDeviceRadarResource", typeof(PointerDeviceRadarResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap Back {
            get {
                object obj = ResourceManager.GetObject("Back", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgCross {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgCross", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgCross_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgCross_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgCrossDown {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgCrossDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgCrossLeft {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgCrossLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgCrossRight {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgCrossRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgCrossUp {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgCrossUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseClic {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseClic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseClic_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseClic_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseClicDrag {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseClicDrag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseClicDrag_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseClicDrag_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseDoubleClic {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseDoubleClic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseDoubleClic_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseDoubleClic_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseRightClic {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseRightClic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgMouseRightClic_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgMouseRightClic_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerDownLeft {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerDownLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerDownLeft_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerDownLeft_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerDownMiddle {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerDownMiddle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerDownMiddle_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerDownMiddle_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerDownRight {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerDownRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerDownRight_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerDownRight_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerMiddleLeft {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerMiddleLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerMiddleLeft_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerMiddleLeft_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerMiddleMiddle {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerMiddleMiddle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerMiddleMiddle_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerMiddleMiddle_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerMiddleRight {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerMiddleRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerMiddleRight_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerMiddleRight_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerUpLeft {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerUpLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerUpLeft_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerUpLeft_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerUpMiddle {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerUpMiddle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerUpMiddle_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerUpMiddle_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerUpRight {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerUpRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgPointerUpRight_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgPointerUpRight_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgRadar {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgRadar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarImgRadar_Hover {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarImgRadar_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PointerDeviceRadarTransparent {
            get {
                object obj = ResourceManager.GetObject("PointerDeviceRadarTransparent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RadarBack {
            get {
                object obj = ResourceManager.GetObject("RadarBack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RadarBackHover {
            get {
                object obj = ResourceManager.GetObject("RadarBackHover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
