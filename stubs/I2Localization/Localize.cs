// Stand-in for I2 Localization's Localize component (namespace I2.Loc): it holds a term and writes
// the term's translation into the TextMeshPro or UI Text on its object, with the parameters of the
// LocalizationParamsManager there filled in. No translation is loaded, so the term itself is shown.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField] private string mTerm = "";

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        public void SetTerm(string primary)
        {
            mTerm = primary ?? "";
            OnLocalize();
        }

        private void OnEnable()
        {
            if (mTerm != "") OnLocalize();
        }

        /// <summary>Shows the translation of the term (with no term: the text already shown), parameters filled.</summary>
        internal void OnLocalize()
        {
            Show(gameObject, mTerm == "" ? null : LocalizationManager.GetTranslation(mTerm));
        }

        /// <summary>Fills the {[NAME]} parameters of text (null: the text shown now) and shows it on go's text component.</summary>
        internal static void Show(GameObject go, string text)
        {
            TMP_Text tmp = go.GetComponent<TMP_Text>();
            Text ui = tmp == null ? go.GetComponent<Text>() : null;
            if (tmp == null && ui == null) return;
            if (text == null) text = tmp != null ? tmp.text : ui.text;
            LocalizationParamsManager parameters = go.GetComponent<LocalizationParamsManager>();
            if (parameters != null) text = parameters.Fill(text);
            if (tmp != null) tmp.text = text;
            else ui.text = text;
        }
    }
}
