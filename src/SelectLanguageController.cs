/*
 * Shows which language is selected and stores its index in PlayerPrefs under
 * StaticDatagame.CurrentIndexLanguage. ActiveSelected hides every marker through DisableAll, then
 * shows one entry from each list. On Start, a saved index restores that highlight; with no saved
 * key, English is stored but nothing is highlighted until ActiveSelected is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLanguageController : MonoBehaviour
{
        public enum ELanguageSupport
        {
                English = 1,
                German,
                Italian,
                Rusian,
                Vietnamese
        }

        public List<GameObject> ListSelecteds;

        public List<GameObject> ListForces;

        public void ActiveSelected(int index)
        {
                DisableAll();
                // The index is 1-based like ELanguageSupport, so English (1) turns on element 0;
                // both lists need at least index entries.
                ListSelecteds[index - 1].SetActive(true);
                ListForces[index - 1].SetActive(true);

                PlayerPrefs.SetInt(StaticDatagame.CurrentIndexLanguage, index);

        }


        public void DisableAll()
        {
                foreach (var item in ListSelecteds)
                {
                        item.SetActive(false);

                }

                foreach (var item in ListForces)
                {
                        item.SetActive(false);

                }
        }

        private void Start()
        {
                if (!PlayerPrefs.HasKey(StaticDatagame.CurrentIndexLanguage))
                {

                        PlayerPrefs.SetInt(StaticDatagame.CurrentIndexLanguage, (int)ELanguageSupport.English);

                }
                else
                {
                        ActiveSelected(PlayerPrefs.GetInt(StaticDatagame.CurrentIndexLanguage));
                }

        }
}
