/*
 * Decides whether this button's level is unlocked and shows the matching sprite, plus the level
 * number as text when unlocked. SetLevelNumber must run before LoadLevel, since LevelLocked starts
 * true and only SetLevelNumber clears it; LoadLevel plays a sound on every press but loads only
 * unlocked levels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButtonScript : MonoBehaviour
{
    public int LevelName;
    public Sprite unlockimg;
    public Sprite lockimg;
    private bool LevelLocked = true;
    private Text _Text;

    public void SetLevelNumber(int levelNumber)
    {
        _Text = GetComponentInChildren<Text>();
        // GetComponentInParent checks this object first, so the unlocked sprite becomes whatever
        // this button's own Image shows now, replacing the Inspector value, unless it shows the lock.
        if (GetComponentInParent<Image>().sprite != lockimg)
            unlockimg = GetComponentInParent<Image>().sprite;
        LevelName = levelNumber;
        // Reset first so a reused button does not keep an earlier unlock.
        LevelLocked = true;
        // Any of three saved maximums can unlock, each only while its MenuManager flag is set; for
        // example, level 5 with levelMax 7 and lvlp1 true unlocks.
        if (LevelName <= PlayerPrefs.GetInt("levelMax"))
            if (MenuManager.lvlp1)
            {
                LevelLocked = false;
                Debug.Log("levelmax " + PlayerPrefs.GetInt("levelMax"));
            }


        if (LevelName <= PlayerPrefs.GetInt("levelMax1"))
            if (MenuManager.lvlp2)
            {
                Debug.Log("levelmax1 " + PlayerPrefs.GetInt("levelMax1"));
                LevelLocked = false;
            }

        if (LevelName <= PlayerPrefs.GetInt("levelMax2"))
            if (MenuManager.lvlp3)
            {
                Debug.Log("levelmax2 " + PlayerPrefs.GetInt("levelMax2"));
                LevelLocked = false;
            }
        
        if (!LevelLocked)
        {
            
            _Text.text = string.Empty + LevelName;
            transform.GetComponent<Image>().sprite = unlockimg;
        }
        else
        {
            // The text is left unchanged when locked.
            transform.GetComponent<Image>().sprite = lockimg;
        }
    }

    public void LoadLevel()
    {
        MenuManager.Instance.PlayButtonSound();
        if (!LevelLocked)
            MenuManager.Instance.LoadLevel(LevelName);
    }
}
