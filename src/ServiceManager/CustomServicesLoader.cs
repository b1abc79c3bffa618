/*
 * Keeps one loader alive across scene loads. On Awake it saves default settings from a text asset
 * once, creates three service prefabs, and then initializes the Facebook, Game Center and IAP
 * singletons, in that order.
 */
using System;
using UnityEngine;
using ServiceManager;

namespace ServiceManager
{
    public class CustomServicesLoader : MonoBehaviour
    {
        public GameObject CrossPromoManager;
        public GameObject ParseInitialize;
        public GameObject AdsManager;
        public GameObject AdwordsConversionTrackingPrefab;

        public TextAsset settingsAsset;

        // Use this for initialization
        void Awake()
        {
            // A later copy, such as one from a reloaded scene, destroys itself here before it
            // creates any services.
            if (FindObjectsOfType(typeof(CustomServicesLoader)).Length > 1) {
                Destroy(this.gameObject);
                return;
            }

            DontDestroyOnLoad(this.gameObject);

            LoadDefaultSettings();
            LoadServicesFromPrefab();
            FacebookWrapper.Instance.Init();
            GameCenter.Instance.Init();
            IAPManager.Instance.Init();
        }

        private void LoadServicesFromPrefab() {
            Instantiate(AdsManager);
            Instantiate(ParseInitialize);
            Instantiate(AdwordsConversionTrackingPrefab);
        }

        private void LoadDefaultSettings() {
            // Any flag value other than 1, including the default 0, stores the trimmed asset text
            // and sets the flag, so later launches skip this step.
            bool firstLaunch = ExtendedPlayerPrefs.GetInt ("_key_default_settings_load", 0) == 1;
            if (!firstLaunch) {
                string rawSettings = settingsAsset.text.Trim();
                Debug.Log ("LoadDefaultSettings-rawSettings:" + rawSettings);
                DataUtil.StoreSettings (rawSettings);
                ExtendedPlayerPrefs.SetInt ("_key_default_settings_load", 1);
            }
        }
    }
}
