/*
 * Drives the on-screen look of the currently selected character from its upgrade levels, and also
 * handles its dance animations and tap or shake sounds. refreshUpgradeVisuals reads the
 * UpgradeGOManager on each entry of mainScript.Database.arrayGOUpgChar, and how it reads them
 * depends on Database.characterID. For each of IDs 0 to 4 it maps array slots to parts of the
 * model in its own way: particle caps, particle materials, which child object is visible, and
 * which texture is applied. The same pass sets goyanganUnlocked, the number of dances to choose
 * from, and rolls danceStep; dancingFunction later sends that value to the Animator. Awake must
 * find MainScript before Start calls the refresh, and the Animator is looked up only after that
 * first refresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects an AudioSource on the same GameObject for playSound, an Animator somewhere under it for
/// the dance methods, and a MainScript in the scene whose Database holds characterID and the
/// upgrade array.
/// </summary>
public class CharacterScript : MonoBehaviour
{
    public bool isPrize, isStarsPrize, isIAP;
	public bool showPromoPrice;
    public long price;
    public bool isUnlocked;
    public float popularitasDefault;
    public AudioClip myTapSound, myShakeSound;
    /// <summary>
    /// Clips that playSound plays one after another on taps, wrapping back to the start; the shake
    /// list below is walked the same way.
    /// </summary>
    public List<AudioClip> myTapSoundPattern = new List<AudioClip>();
    public List<AudioClip> myShakeSoundPattern = new List<AudioClip>();
    /// <summary>
    /// One index shared by both the tap and the shake patterns, so a shake continues counting from
    /// wherever the last tap left it.
    /// </summary>
    int mySoundPatternID;
    public ParticleSystem myVocalParticleSystem;
    /// <summary>
    /// Chosen by the mic upgrade slot: level 1 uses the first material and level 2 the second; any
    /// other level keeps whatever material the renderer already has.
    /// </summary>
    public Material myVocalMaterialLvl1, myVocalMaterialLvl2;
    public ParticleSystem mySalonParticleSystem;
    /// <summary>
    /// Each of these holds level variants as ordered children, and exactly the child for the
    /// current level is switched on by index. A level of 0 or below hides the whole parent.
    /// </summary>
    public GameObject GOMic, GOAksesoris, GOAksesorisB, GOAksesorisC, GOKacamata, GOSpeaker;
    public GameObject GOBody, GOBow, GOKostum;
    /// <summary>
    /// Used only for character 4, where textures are written straight onto these material assets
    /// instead of through changeTexture.
    /// </summary>
    public Material matProp01, matProp02, matProp03;
    /// <summary>
    /// One texture per level; only character 0 reaches the Lv4 and Lv5 body, bow and costume
    /// textures.
    /// </summary>
    public Texture TBodyLv1, TBodyLv2, TBodyLv3, TBodyLv4, TBodyLv5;
    public Texture TBowLv1, TBowLv2, TBowLv3, TBowLv4, TBowLv5;
    public Texture TKostumLv1, TKostumLv2, TKostumLv3, TKostumLv4, TKostumLv5;
    public Texture TAksesorisBLv1, TAksesorisBLv2, TAksesorisBLv3;
    public Texture TAksesorisCLv1, TAksesorisCLv2, TAksesorisCLv3;
    /// <summary>
    /// Looked up in Start and never reassigned, so it stays null if no child carries an Animator;
    /// two of the dance methods check for that.
    /// </summary>
    Animator myAnimator;
    MainScript mainScript;
    /// <summary>
    /// goyanganUnlocked is the exclusive upper bound passed to Random.Range when picking danceStep,
    /// so it equals the number of dance indices that can be chosen.
    /// </summary>
    int goyanganUnlocked, danceStep = 0;

    void Awake ()
    {
        // Done in Awake so mainScript is set before Start runs refreshUpgradeVisuals, which reads
        // Database straight away.
        mainScript = FindObjectOfType<MainScript>();
    }

    // Use this for initialization
    void Start ()
    {
        // Runs before the Animator lookup below, which is fine because the refresh never touches
        // myAnimator.
        refreshUpgradeVisuals();
		myAnimator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Re-reads every upgrade slot for the active character and applies it to particles, child
    /// objects and textures, then rerolls danceStep and clears each slot's justUpgraded flag. It
    /// can be called again at any time after Awake, for example after a purchase, because each
    /// branch sets its parts from the current levels. A characterID outside 0 to 4 matches no
    /// branch, so nothing visual changes and goyanganUnlocked keeps its previous value.
    /// </summary>
    public void refreshUpgradeVisuals()
    {
        // Slot map for character 0: 0 vocal particles and material, 4 salon particles, 1 mic, 3
        // accessory, 5 glasses object, 6 speaker, 7 body with bow and costume textures, 2 dance
        // count.
        if(mainScript.Database.characterID == 0)
        {
            UpgradeGOManager _mic_up = mainScript.Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>();
            // The sublevel becomes the particle cap, so a sublevel of 0 means the vocal effect
            // emits nothing visible, and 5 allows at most five particles at once.
            myVocalParticleSystem.maxParticles = _mic_up.sublevel;
            if(_mic_up.level == 1)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl1;
            } else if(_mic_up.level == 2)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl2;
            }

            UpgradeGOManager _salon_up = mainScript.Database.arrayGOUpgChar[4].GetComponent<UpgradeGOManager>();
            mySalonParticleSystem.maxParticles = _salon_up.sublevel;

            UpgradeGOManager _mic = mainScript.Database.arrayGOUpgChar[1].GetComponent<UpgradeGOManager>();
            // The parent is switched on first and only hidden again by the final else, so a level
            // of 0 or below ends with the mic hidden and any level from 1 up ends with it visible.
            GOMic.SetActive(true);
            if(_mic.level == 1)
            {
                GOMic.transform.GetChild(0).gameObject.SetActive(true);
                GOMic.transform.GetChild(1).gameObject.SetActive(false);
                GOMic.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_mic.level == 2)
            {
                GOMic.transform.GetChild(0).gameObject.SetActive(false);
                GOMic.transform.GetChild(1).gameObject.SetActive(true);
                GOMic.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_mic.level >= 3)
            {
                GOMic.transform.GetChild(0).gameObject.SetActive(false);
                GOMic.transform.GetChild(1).gameObject.SetActive(false);
                GOMic.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOMic.SetActive(false);
            }

            UpgradeGOManager _aksesoris = mainScript.Database.arrayGOUpgChar[3].GetComponent<UpgradeGOManager>();
            // Needs at least five children. Levels 1 to 3 show one child each, while the higher
            // levels stack pieces: level 4 shows children 2 and 3 together.
            GOAksesoris.SetActive(true);
            if(_aksesoris.level == 1)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(3).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_aksesoris.level == 2)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(3).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_aksesoris.level == 3)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(3).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_aksesoris.level == 4)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(3).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_aksesoris.level >= 5)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(3).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(4).gameObject.SetActive(true);
            } else
            {
                GOAksesoris.SetActive(false);
            }

            UpgradeGOManager _kacamata = mainScript.Database.arrayGOUpgChar[5].GetComponent<UpgradeGOManager>();
            // Shows exactly one of five children for levels 1 to 5, with any higher level showing
            // the fifth; the object needs at least five children.
            GOKacamata.SetActive(true);
            if(_kacamata.level == 1)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(true);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(3).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_kacamata.level == 2)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(true);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(3).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_kacamata.level == 3)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(true);
                GOKacamata.transform.GetChild(3).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_kacamata.level == 4)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(3).gameObject.SetActive(true);
                GOKacamata.transform.GetChild(4).gameObject.SetActive(false);
            } else if(_kacamata.level >= 5)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(3).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(4).gameObject.SetActive(true);
            } else
            {
                GOKacamata.SetActive(false);
            }

            UpgradeGOManager _speaker = mainScript.Database.arrayGOUpgChar[6].GetComponent<UpgradeGOManager>();
            // Three variants; a level of 3 or more always shows the third.
            GOSpeaker.SetActive(true);
            if(_speaker.level == 1)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level == 2)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level >= 3)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOSpeaker.SetActive(false);
            }

            UpgradeGOManager _body = mainScript.Database.arrayGOUpgChar[7].GetComponent<UpgradeGOManager>();
            // One level drives three textures at once. A level outside 1 to 5 changes none of
            // them, so the model keeps the last textures applied.
            if(_body.level == 1)
            {
                changeTexture(GOBody, TBodyLv1);
                changeTexture(GOBow, TBowLv1);
                changeTexture(GOKostum, TKostumLv1);
            } else if(_body.level == 2)
            {
                changeTexture(GOBody, TBodyLv2);
                changeTexture(GOBow, TBowLv2);
                changeTexture(GOKostum, TKostumLv2);
            } else if(_body.level == 3)
            {
                changeTexture(GOBody, TBodyLv3);
                changeTexture(GOBow, TBowLv3);
                changeTexture(GOKostum, TKostumLv3);
            } else if(_body.level == 4)
            {
                changeTexture(GOBody, TBodyLv4);
                changeTexture(GOBow, TBowLv4);
                changeTexture(GOKostum, TKostumLv4);
            } else if(_body.level == 5)
            {
                changeTexture(GOBody, TBodyLv5);
                changeTexture(GOBow, TBowLv5);
                changeTexture(GOKostum, TKostumLv5);
            }
            // The +1 means even an unupgraded slot at level 0 allows one dance: level 2 gives
            // goyanganUnlocked 3, so danceStep is picked from 0, 1 or 2.
            goyanganUnlocked = mainScript.Database.arrayGOUpgChar[2].GetComponent<UpgradeGOManager>().level + 1;
        } else if(mainScript.Database.characterID == 1)
        {
            // Slot map for character 1: 0 vocal particles and material, 1 salon particles, 2
            // accessory, 4 costume texture, 5 speaker, 6 body texture, 3 dance count.
            UpgradeGOManager _mic_up = mainScript.Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>();
            myVocalParticleSystem.maxParticles = _mic_up.sublevel;
            if(_mic_up.level == 1)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl1;
            } else if(_mic_up.level == 2)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl2;
            }

            UpgradeGOManager _salon_up = mainScript.Database.arrayGOUpgChar[1].GetComponent<UpgradeGOManager>();
            mySalonParticleSystem.maxParticles = _salon_up.sublevel;

            UpgradeGOManager _aksesoris = mainScript.Database.arrayGOUpgChar[2].GetComponent<UpgradeGOManager>();
            GOAksesoris.SetActive(true);
            if(_aksesoris.level == 1)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesoris.level == 2)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesoris.level == 3)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOAksesoris.SetActive(false);
            }

            // This slot only swaps the costume texture, for levels 1 to 3; it never hides or shows
            // an object.
            UpgradeGOManager _backup_dancer = mainScript.Database.arrayGOUpgChar[4].GetComponent<UpgradeGOManager>();
            if(_backup_dancer.level == 1)
            {
                changeTexture(GOKostum, TKostumLv1);
            } else if(_backup_dancer.level == 2)
            {
                changeTexture(GOKostum, TKostumLv2);
            } else if(_backup_dancer.level == 3)
            {
                changeTexture(GOKostum, TKostumLv3);
            }

            UpgradeGOManager _speaker = mainScript.Database.arrayGOUpgChar[5].GetComponent<UpgradeGOManager>();
            GOSpeaker.SetActive(true);
            if(_speaker.level == 1)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level == 2)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level >= 3)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOSpeaker.SetActive(false);
            }

            // Levels 1 to 3 only; anything else leaves the body texture as it was.
            UpgradeGOManager _body = mainScript.Database.arrayGOUpgChar[6].GetComponent<UpgradeGOManager>();
            if(_body.level == 1)
            {
                changeTexture(GOBody, TBodyLv1);
            } else if(_body.level == 2)
            {
                changeTexture(GOBody, TBodyLv2);
            } else if(_body.level == 3)
            {
                changeTexture(GOBody, TBodyLv3);
            }
            // Same +1 rule as character 0, read from slot 3 here.
            goyanganUnlocked = mainScript.Database.arrayGOUpgChar[3].GetComponent<UpgradeGOManager>().level + 1;
        } else if(mainScript.Database.characterID == 2)
        {
            // Slot map for character 2: 0 salon particles, 1 glasses object, 2 accessory, 3 dance
            // count, 4 mic, 5 costume, 6 bow, 7 body texture, 8 bracelet textures. This character
            // has no vocal particle step.
            UpgradeGOManager _salon_up = mainScript.Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>();
            mySalonParticleSystem.maxParticles = _salon_up.sublevel;

            UpgradeGOManager _kacamata = mainScript.Database.arrayGOUpgChar[1].GetComponent<UpgradeGOManager>();
            GOKacamata.SetActive(true);
            // Only levels 1, 2 and 3 match; any other value, including 4 or above, lands in the
            // else and hides the object.
            if(_kacamata.level == 1)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(true);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_kacamata.level == 2)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(true);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_kacamata.level == 3)
            {
                GOKacamata.transform.GetChild(0).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(1).gameObject.SetActive(false);
                GOKacamata.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOKacamata.SetActive(false);
            }

            UpgradeGOManager _aksesoris = mainScript.Database.arrayGOUpgChar[2].GetComponent<UpgradeGOManager>();
            GOAksesoris.SetActive(true);
            if(_aksesoris.level == 1)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesoris.level == 2)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesoris.level == 3)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOAksesoris.SetActive(false);
            }
            goyanganUnlocked = mainScript.Database.arrayGOUpgChar[3].GetComponent<UpgradeGOManager>().level + 1;

            UpgradeGOManager _mic = mainScript.Database.arrayGOUpgChar[4].GetComponent<UpgradeGOManager>();
            GOMic.SetActive(true);
            // Unlike the mic for character 0, level 3 is matched exactly, so a level of 4 or more
            // falls to the else and hides the mic.
            if(_mic.level == 1)
            {
                GOMic.transform.GetChild(0).gameObject.SetActive(true);
                GOMic.transform.GetChild(1).gameObject.SetActive(false);
                GOMic.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_mic.level == 2)
            {
                GOMic.transform.GetChild(0).gameObject.SetActive(false);
                GOMic.transform.GetChild(1).gameObject.SetActive(true);
                GOMic.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_mic.level == 3)
            {
                GOMic.transform.GetChild(0).gameObject.SetActive(false);
                GOMic.transform.GetChild(1).gameObject.SetActive(false);
                GOMic.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOMic.SetActive(false);
            }

            UpgradeGOManager _kostum = mainScript.Database.arrayGOUpgChar[5].GetComponent<UpgradeGOManager>();
            // The costume object is only shown from level 1 up. It is switched on before
            // changeTexture because GetComponentInChildren skips inactive objects by default, so
            // on a hidden costume the texture change would find no renderer.
            if(_kostum.level <= 0)
            {
                GOKostum.SetActive(false);
            } else
            {
                GOKostum.SetActive(true);
                if(_kostum.level == 1)
                {
                    changeTexture(GOKostum, TKostumLv1);
                } else if(_kostum.level == 2)
                {
                    changeTexture(GOKostum, TKostumLv2);
                } else if(_kostum.level == 3)
                {
                    changeTexture(GOKostum, TKostumLv3);
                }
            }

            UpgradeGOManager _Bow = mainScript.Database.arrayGOUpgChar[6].GetComponent<UpgradeGOManager>();
            // Same pattern as the costume: hide at level 0 or below, otherwise activate first and
            // then apply the level texture for levels 1 to 3.
            if(_Bow.level <= 0)
            {
                GOBow.SetActive(false);
            } else
            {
                GOBow.SetActive(true);
                if(_Bow.level == 1)
                {
                    changeTexture(GOBow, TBowLv1);
                } else if(_Bow.level == 2)
                {
                    changeTexture(GOBow, TBowLv2);
                } else if(_Bow.level == 3)
                {
                    changeTexture(GOBow, TBowLv3);
                }
            }

            UpgradeGOManager _body = mainScript.Database.arrayGOUpgChar[7].GetComponent<UpgradeGOManager>();
            if(_body.level == 1)
            {
                changeTexture(GOBody, TBodyLv1);
            } else if(_body.level == 2)
            {
                changeTexture(GOBody, TBodyLv2);
            } else if(_body.level == 3)
            {
                changeTexture(GOBody, TBodyLv3);
            }

            // One slot sets matching textures on both AksesorisB and AksesorisC for levels 1 to 3.
            // Their active state is not changed here, so an inactive one is skipped by
            // changeTexture.
            UpgradeGOManager _gelang = mainScript.Database.arrayGOUpgChar[8].GetComponent<UpgradeGOManager>();
            if(_gelang.level == 1)
            {
                changeTexture(GOAksesorisB, TAksesorisBLv1);
                changeTexture(GOAksesorisC, TAksesorisCLv1);
            } else if(_gelang.level == 2)
            {
                changeTexture(GOAksesorisB, TAksesorisBLv2);
                changeTexture(GOAksesorisC, TAksesorisCLv2);
            } else if(_gelang.level == 3)
            {
                changeTexture(GOAksesorisB, TAksesorisBLv3);
                changeTexture(GOAksesorisC, TAksesorisCLv3);
            }
        } else if(mainScript.Database.characterID == 3)
        {
            // Slot map for character 3: 0 vocal particles and material, 1 salon particles, 2
            // accessory together with costume texture, 3 second accessory, 4 dance count, 5
            // speaker, 6 body texture.
            UpgradeGOManager _mic_up = mainScript.Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>();
            myVocalParticleSystem.maxParticles = _mic_up.sublevel;
            if(_mic_up.level == 1)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl1;
            } else if(_mic_up.level == 2)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl2;
            }

            UpgradeGOManager _salon_up = mainScript.Database.arrayGOUpgChar[1].GetComponent<UpgradeGOManager>();
            mySalonParticleSystem.maxParticles = _salon_up.sublevel;

            UpgradeGOManager _aksesoris = mainScript.Database.arrayGOUpgChar[2].GetComponent<UpgradeGOManager>();
            GOAksesoris.SetActive(true);
            // For this character the accessory level also picks the costume texture. At level 0
            // the accessory is hidden and the costume keeps its current texture.
            if(_aksesoris.level == 1)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
                changeTexture(GOKostum, TKostumLv1);
            } else if(_aksesoris.level == 2)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
                changeTexture(GOKostum, TKostumLv2);
            } else if(_aksesoris.level == 3)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
                changeTexture(GOKostum, TKostumLv3);
            } else
            {
                GOAksesoris.SetActive(false);
            }

            UpgradeGOManager _aksesorisB = mainScript.Database.arrayGOUpgChar[3].GetComponent<UpgradeGOManager>();
            // Same three-variant show and hide pattern as the first accessory, applied to the
            // second accessory object.
            GOAksesorisB.SetActive(true);
            if(_aksesorisB.level == 1)
            {
                GOAksesorisB.transform.GetChild(0).gameObject.SetActive(true);
                GOAksesorisB.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesorisB.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesorisB.level == 2)
            {
                GOAksesorisB.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesorisB.transform.GetChild(1).gameObject.SetActive(true);
                GOAksesorisB.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesorisB.level == 3)
            {
                GOAksesorisB.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesorisB.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesorisB.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOAksesorisB.SetActive(false);
            }

            // Same +1 rule, read from slot 4 for this character.
            goyanganUnlocked = mainScript.Database.arrayGOUpgChar[4].GetComponent<UpgradeGOManager>().level + 1;

            UpgradeGOManager _speaker = mainScript.Database.arrayGOUpgChar[5].GetComponent<UpgradeGOManager>();
            GOSpeaker.SetActive(true);
            if(_speaker.level == 1)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level == 2)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level >= 3)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOSpeaker.SetActive(false);
            }

            UpgradeGOManager _body = mainScript.Database.arrayGOUpgChar[6].GetComponent<UpgradeGOManager>();
            if(_body.level == 1)
            {
                changeTexture(GOBody, TBodyLv1);
            } else if(_body.level == 2)
            {
                changeTexture(GOBody, TBodyLv2);
            } else if(_body.level == 3)
            {
                changeTexture(GOBody, TBodyLv3);
            }
        } else if(mainScript.Database.characterID == 4)
        {
            // Slot map for character 4: 0 vocal particles and material, 1 salon particles, 2
            // accessory, 3 dance count, 4 speaker, 5 costume and extra material textures, 6 body
            // material texture.
            UpgradeGOManager _mic_up = mainScript.Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>();
            myVocalParticleSystem.maxParticles = _mic_up.sublevel;
            if(_mic_up.level == 1)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl1;
            } else if(_mic_up.level == 2)
            {
                myVocalParticleSystem.GetComponent<Renderer>().material = myVocalMaterialLvl2;
            }

            UpgradeGOManager _salon_up = mainScript.Database.arrayGOUpgChar[1].GetComponent<UpgradeGOManager>();
            mySalonParticleSystem.maxParticles = _salon_up.sublevel;

            UpgradeGOManager _aksesoris = mainScript.Database.arrayGOUpgChar[2].GetComponent<UpgradeGOManager>();
            GOAksesoris.SetActive(true);
            if(_aksesoris.level == 1)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesoris.level == 2)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(true);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_aksesoris.level == 3)
            {
                GOAksesoris.transform.GetChild(0).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(1).gameObject.SetActive(false);
                GOAksesoris.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOAksesoris.SetActive(false);
            }
            // The level is used as the count with no +1 here. Level 3 allows indices 0 to 2, and
            // level 0 makes Random.Range(0, 0) return 0, so danceStep is 0.
            goyanganUnlocked = mainScript.Database.arrayGOUpgChar[3].GetComponent<UpgradeGOManager>().level;
            
            UpgradeGOManager _speaker = mainScript.Database.arrayGOUpgChar[4].GetComponent<UpgradeGOManager>();
            GOSpeaker.SetActive(true);
            // Level 3 is matched exactly, so a speaker level above 3 hides the speaker for this
            // character.
            if(_speaker.level == 1)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level == 2)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(true);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(false);
            } else if(_speaker.level == 3)
            {
                GOSpeaker.transform.GetChild(0).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(1).gameObject.SetActive(false);
                GOSpeaker.transform.GetChild(2).gameObject.SetActive(true);
            } else
            {
                GOSpeaker.SetActive(false);
            }

            UpgradeGOManager _kostum = mainScript.Database.arrayGOUpgChar[5].GetComponent<UpgradeGOManager>();
            // Writes into the shared material assets rather than per-renderer copies, so every
            // renderer using matProp02 or matProp03 picks up the new texture, and the change stays
            // on the asset for as long as it is loaded. Levels outside 1 to 3 leave the textures
            // unchanged.
            if(_kostum.level == 1)
            {
                matProp02.mainTexture = TKostumLv1;
                matProp03.mainTexture = TAksesorisBLv1;
            } else if(_kostum.level == 2)
            {
                matProp02.mainTexture = TKostumLv2;
                matProp03.mainTexture = TAksesorisBLv2;
            } else if(_kostum.level == 3)
            {
                matProp02.mainTexture = TKostumLv3;
                matProp03.mainTexture = TAksesorisBLv3;
            }

            UpgradeGOManager _body = mainScript.Database.arrayGOUpgChar[6].GetComponent<UpgradeGOManager>();
            // Same direct material write for the body, using matProp01.
            if(_body.level == 1)
            {
                matProp01.mainTexture = TBodyLv1;
            } else if(_body.level == 2)
            {
                matProp01.mainTexture = TBodyLv2;
            } else if(_body.level == 3)
            {
                matProp01.mainTexture = TBodyLv3;
            }
        }

        // Picks a dance index in the range 0 to goyanganUnlocked - 1. When goyanganUnlocked is 0,
        // the result is always 0.
        danceStep = Random.Range(0, goyanganUnlocked);

        // Runs after every branch, even for an unmatched characterID. Each entry in arrayGOUpgChar
        // must carry an UpgradeGOManager, and every entry's flag is cleared once the visuals
        // reflect the current levels.
        foreach(GameObject _go in mainScript.Database.arrayGOUpgChar)
        {
            _go.GetComponent<UpgradeGOManager>().justUpgraded = false;
        }
    }

    /// <summary>
    /// Spawns a copy of mainScript.effectCharUpgrade on the character, keeps it attached so it
    /// follows the character, and removes it three seconds later.
    /// </summary>
    public void showUpgradeEffect()
    {
        GameObject _efek = Instantiate(mainScript.effectCharUpgrade);
        _efek.transform.position = transform.position;
        // Scale is set while the copy has no parent, so it means world scale one. SetParent below
        // keeps world position and scale by default, so the effect keeps that size whatever the
        // character's own scale.
        _efek.transform.localScale = Vector3.one;
        
        _efek.transform.SetParent(transform);
        // LeanTween runs the callback after 3 seconds; only this instance is destroyed, and the
        // prefab is left as it is.
        LeanTween.delayedCall(3.0f, () =>
        {
            Destroy(_efek);
        });
    }

    /// <summary>
    /// Puts a texture on the first SkinnedMeshRenderer and the first MeshRenderer found on the
    /// object or its active children; if both kinds exist, both get it. Reading Renderer.material
    /// gives that renderer its own material copy, so only this object changes, unlike the matProp
    /// path for character 4.
    /// </summary>
    void changeTexture(GameObject _what, Texture _texture)
    {
        if(_what.GetComponentInChildren<SkinnedMeshRenderer>() != null)
        {
            _what.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = _texture;
        }
        if(_what.GetComponentInChildren<MeshRenderer>() != null)
        {
            _what.GetComponentInChildren<MeshRenderer>().material.mainTexture = _texture;
        }
    }

    /// <summary>
    /// Leaves idle and starts the dance chosen by the last refresh or randomizeDanceMove. It
    /// returns quietly when no Animator was found in Start or Start has not run yet.
    /// </summary>
    public void dancingFunction()
    {
		if(myAnimator == null)
		{
			return;
		}
        myAnimator.SetBool("Idle", false);
        // The Animator receives an index between 0 and goyanganUnlocked - 1, or 0 when the count
        // is 0.
        myAnimator.SetInteger("Dancing", danceStep);
    }

    /// <summary>
    /// Rerolls the dance with the same bound as the refresh. The new value only reaches the
    /// Animator on the next dancingFunction call.
    /// </summary>
    public void randomizeDanceMove()
    {
        danceStep = Random.Range(0, goyanganUnlocked);
    }

    /// <summary>
    /// Returns to idle. The Dancing value of -1 is outside any index the rolls can produce, so no
    /// numbered dance stays selected.
    /// </summary>
    public void idleFunction()
    {
		if(myAnimator == null)
		{
			return;
		}

        myAnimator.SetBool("Idle", true);
        myAnimator.SetInteger("Dancing", -1);
    }

    /// <summary>
    /// Fires the one-shot DancingHeboh trigger and clears the numbered dance with -1 so the two do
    /// not play together.
    /// </summary>
    public void dancingHebohFunction()
    {
        myAnimator.SetBool("Idle", false);
        myAnimator.SetTrigger("DancingHeboh");
        myAnimator.SetInteger("Dancing", -1);
    }

    /// <summary>
    /// Plays the next clip of the tap pattern when _soundMode is 0, and of the shake pattern for
    /// any other value. The shared index is raised before use: starting from 0 with three tap
    /// clips, calls play indices 1, 2, 0, 1 and so on.
    /// </summary>
    public void playSound(int _soundMode = 0)
    {
        mySoundPatternID += 1;
        if(_soundMode == 0) //0 tap sound
        {
            // The index wraps to 0 once it reaches the list length. A shake list shorter than the
            // tap list may therefore reset the shared index early, for example from 3 to 0 with
            // two shake clips.
            if(mySoundPatternID >= myTapSoundPattern.Count)
            {
                mySoundPatternID = 0;
            }
            // The AudioSource is fetched again on each call rather than cached, so it must exist
            // on this same GameObject.
            this.GetComponent<AudioSource>().clip = myTapSoundPattern[mySoundPatternID];
        } else
        {
            if(mySoundPatternID >= myShakeSoundPattern.Count)
            {
                mySoundPatternID = 0;
            }
            this.GetComponent<AudioSource>().clip = myShakeSoundPattern[mySoundPatternID];
        }
        // Play restarts the source with the newly assigned clip, cutting off any clip that was
        // still playing.
        this.GetComponent<AudioSource>().Play();
    }
}
