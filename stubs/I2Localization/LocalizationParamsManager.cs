// Stand-in for I2 Localization's LocalizationParamsManager (namespace I2.Loc): it keeps named
// parameter values and fills each {[NAME]} of the text shown on its object with them, when set and
// whenever the Localize there shows its term again.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        [Serializable]
        public class ParamValue
        {
            public string Name;
            public string Value;
        }

        public List<ParamValue> _Params = new List<ParamValue>();

        public void SetParameterValue(string ParamName, string ParamValue, bool localizeNow = true)
        {
            ParamValue p = _Params.Find(x => x.Name == ParamName);
            if (p == null) _Params.Add(p = new ParamValue { Name = ParamName });
            p.Value = ParamValue;
            if (!localizeNow) return;
            Localize localize = GetComponent<Localize>();
            if (localize != null) localize.OnLocalize();
            else Localize.Show(gameObject, null);
        }

        internal string Fill(string text)
        {
            foreach (ParamValue p in _Params) text = text.Replace("{[" + p.Name + "]}", p.Value ?? "");
            return text;
        }
    }
}
