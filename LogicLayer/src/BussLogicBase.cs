/*
 * Carries the state shared by the logic classes: two output-format flags and an OutParameter text
 * slot that methods fill for their callers. Its three constructors set the flags from defaults,
 * from keys found in an XML string, or from two boolean strings.
 */
namespace LogicLayer
{
    public class BussLogicBase
    {
        public string OutMsg;
        public bool bXmlFormat;
        public bool bWithSchema;
        private string _OutParameter;

        public BussLogicBase()
        {
            bXmlFormat = true;
            _OutParameter = "";
        }

        /// <summary>
        /// _OutParameter is not assigned here, so OutParameter reads null until something sets it.
        /// </summary>
        public BussLogicBase(string strXmlParam)
        {
            bXmlFormat = true;

            Utility.Xml2Map xmlMap = new Utility.Xml2Map();
            xmlMap.FromXml(strXmlParam);
            if (xmlMap.IsSet(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(126)))
            {
                // TryParse writes false when the value does not parse, replacing the default true.
                bool.TryParse(xmlMap.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(126)).ToString(), out bXmlFormat);
            }
            if (xmlMap.IsSet(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(148)))
            {
                bool.TryParse(xmlMap.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(148)).ToString(), out bWithSchema);
            }
        }

        public BussLogicBase(string strXmlFormat, string strWithSchema)
        {
            bXmlFormat = true;
            _OutParameter = "";

            // Each TryParse always assigns: "True" gives true, while "yes" or null gives false.
            bool.TryParse(strXmlFormat, out bXmlFormat);
            bool.TryParse(strWithSchema, out bWithSchema);
        }

        public string OutParameter
        {
            get { return _OutParameter; }
            set { _OutParameter = value; }
        }

        public void SetOutValue(string strOutValue)
        {
            OutParameter = strOutValue;
        }

        public void SetOutValue()
        {
            // Copies the public OutMsg field, which is null unless a caller assigned it.
            OutParameter = OutMsg;
        }
    }
}
