/*
 * A scene-gate system whose base CanOpenScene opens every scene, and a persister that keeps sound
 * volume, the ads-removed flag and owned product ids in PlayerPrefs, reading or writing there on
 * every access.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Pretend
{
    public class PtdSystem : GameSystem
    {
        public virtual bool CanOpenScene(string id)
        {
            return true;
        }
    }

    public class PtdPersister
    {
        public float SoundVolume
        {
            // Volume is 1 when it has never been saved.
            get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
            set { PlayerPrefs.SetFloat("SoundVolume", value); }
        }

        public bool AdsRemoved
        {
            // A missing key reads as 0, so anything but 1 means false.
            get { return PlayerPrefs.GetInt("AdsRemoved") == 1; }
            set { PlayerPrefs.SetInt("AdsRemoved", value ? 1 : 0); }
        }

        public bool ProductExists(string id)
        {
            return PlayerPrefs.GetInt("Product_" + id) == 1;
        }

        public void SetProduct(string id)
        {
            PlayerPrefs.SetInt("Product_" + id, 1);
        }
    }
}
