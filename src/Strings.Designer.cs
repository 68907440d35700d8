namespace Sage.Applications.Desktop {
    using System;
    
    
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sage.Applications.Desktop.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        /// <summary>
        ///   Looks up a localized string similar to All rights reserved.
        /// </summary>
        internal static string AllRightsReserved {
            get {
                return ResourceManager.GetString("AllRightsReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The code group grants full trust..
        /// </summary>
        internal static string CodeGroupGrantsFullTrust {
            get {
                return ResourceManager.GetString("CodeGroupGrantsFullTrust", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version: {0}.
        /// </summary>
        internal static string CommonDesktopVersionFormat {
            get {
                return ResourceManager.GetString("CommonDesktopVersionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copyright: &apos;{0}&apos;.
        /// </summary>
        internal static string CopyrightFormat {
            get {
                return ResourceManager.GetString("CopyrightFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A critical error has occured:
        ///{0}.
        /// </summary>
        internal static string CriticalErrorHasOccuredFormat {
            get {
                return ResourceManager.GetString("CriticalErrorHasOccuredFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fatal Desktop Error.
        /// </summary>
        internal static string FatalErrorDesktopApplicationExiting {
            get {
                return ResourceManager.GetString("FatalErrorDesktopApplicationExiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insufficient Access Rights.
        /// </summary>
        internal static string InsufficientAccessRights {
            get {
                return ResourceManager.GetString("InsufficientAccessRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current .NET security policy does not allow applications to run from the current location (&apos;{0}&apos;). Please contact your system administrator to determine what additional permissions must be added to the .NET security policy..
        /// </summary>
        internal static string InsufficientNETRightsToRunFormat {
            get {
                return ResourceManager.GetString("InsufficientNETRightsToRunFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common Administrative Settings cannot be found at the following location: {0}.
        /// </summary>
        internal static string MasterQXMCannotBeFound {
            get {
                return ResourceManager.GetString("MasterQXMCannotBeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Configuration Missing.
        /// </summary>
        internal static string MasterQXMMissing {
            get {
                return ResourceManager.GetString("MasterQXMMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An exception of type &apos;{0}&apos; was thrown:
        ///&apos;{1}&apos;
        ///
        ///The stack trace provided is:
        ///&apos;{2}&apos;.
        /// </summary>
        internal static string UnhandledDesktopExceptionFormat {
            get {
                return ResourceManager.GetString("UnhandledDesktopExceptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Release: {0}.
        /// </summary>
        internal static string VersionFormat {
            get {
                return ResourceManager.GetString("VersionFormat", resourceCulture);
            }
        }
    }
}
