using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.IO;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Resource.Properties
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager resourceManager = new ResourceManager("Resource.Properties.Resources", System.Type.GetTypeFromHandle(typeof(Resources).TypeHandle).Assembly);
                    resourceMan = resourceManager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                resourceCulture = value;
            }
        }

        public static string BrandName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(0), resourceCulture);
            }
        }

        public static string CompanyEmail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(22), resourceCulture);
            }
        }

        public static string CompanyNameCh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(50), resourceCulture);
            }
        }

        public static string CompanyNameEn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(80), resourceCulture);
            }
        }

        public static string InitTryMonths
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(110), resourceCulture);
            }
        }

        public static string MaxTryDays
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(140), resourceCulture);
            }
        }

        public static UnmanagedMemoryStream MessageStream
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetStream(Strings.KeyTable.juxOmOeYq(164), resourceCulture);
            }
        }

        public static string OEMCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(174), resourceCulture);
            }
        }

        public static string ServiceTel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(192), resourceCulture);
            }
        }

        public static string SupperKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(216), resourceCulture);
            }
        }

        public static string SupportQQ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(238), resourceCulture);
            }
        }

        public static string ThankInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(260), resourceCulture);
            }
        }

        public static string WebSiteUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ResourceManager.GetString(Strings.KeyTable.juxOmOeYq(282), resourceCulture);
            }
        }
    }
}
