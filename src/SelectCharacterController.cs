/*
 * Drives a loadout screen where icons move between an available row (iconNotUse) and chosen slots
 * (iconUse), with each choice stored in GameManager.UnitSelect and -1 marking an empty slot. Icon
 * indices 0–4 fill two hero slots, UnitSelect[0] and [1]; each later run of four (5–8, 9–12,
 * 13–16, 17–20, 21–24) fills one slot, UnitSelect[2] to [6]. A click plays the button sound,
 * updates UnitSelect at once and flies a clone from iconDotween to its target over 0.5 s. When the
 * tween ends, a Delete… method (after choosing) or a Show… method (after removing) redraws that
 * group from UnitSelect. Start restores saved choices, and OnEnable unlocks icons for units with
 * an upgrade level above zero.
 */
using UnityEngine;
using DG.Tweening;

public class SelectCharacterController : MonoBehaviour {

    /// <summary>
    /// Prefabs indexed like the icons; one clone is spawned per click only to animate the move
    /// between row and slot.
    /// </summary>
    public GameObject[] iconDotween;
    /// <summary>
    /// Icons in the available row. All icon arrays here share the same 0–24 indexing, and this row
    /// hides an entry while that index is chosen.
    /// </summary>
    public GameObject[] iconNotUse;
    /// <summary>
    /// Landing point, per icon index, for the clone that flies back when a choice is removed.
    /// </summary>
    public Transform[] posIconNotUse;
    /// <summary>
    /// Icons shown in the chosen slots; the Delete… callbacks leave at most two hero icons and one
    /// icon per skill or item group active.
    /// </summary>
    public GameObject[] iconUse;
    /// <summary>
    /// Lock overlays indexed by unit; CheckLevelCharacter hides each one whose unit has an upgrade
    /// level above zero.
    /// </summary>
    public GameObject[] bg_select;
    public Transform[] posDelete;   // 0 va 1 la 2 hero chọn khi bắt đầu

    /// <summary>
    /// Latest clone flying back to the available row; overwritten on each removal click.
    /// </summary>
    private GameObject iconToNotUse;
    /// <summary>
    /// Latest clone flying to a slot; overwritten on each choose click.
    /// </summary>
    private GameObject iconToUse;

    public GameObject SystemHeroSupport;

    private GameObject icon1, icon2;

	// Use this for initialization
	void Start () {
        // Rebuilds the screen from saved choices: each filled slot shows its chosen icon and hides
        // the same index in the available row.
        for (int i = 0; i < GameManager.UnitSelect.Length; i++)
        {
            // The stored value is used directly as the icon index, so -1 must be skipped.
            if (GameManager.UnitSelect[i] != -1)
            {
                iconUse[GameManager.UnitSelect[i]].SetActive(true);
                iconNotUse[GameManager.UnitSelect[i]].SetActive(false);
                // Only the two hero slots need a position set, because both draw from the same
                // five iconUse objects and a hero's place depends on which slot holds it.
                if (i == 0 || i == 1)
                {
                    iconUse[GameManager.UnitSelect[i]].transform.position = posDelete[i].position;
                }                
            }
        }        
	}

    void OnEnable()
    {
        // Runs each time the panel is activated, so upgrades made while it was hidden unlock icons
        // on reopen; on the first activation Unity calls this before Start.
        CheckLevelCharacter();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnclickClose()
    {
        AudioController.Instance.SoundButtonAllGame();
        // Only hides the panel; the choices in UnitSelect are kept.
        gameObject.SetActive(false);
    }

    public void OnclickIngame()
    {
        AudioController.Instance.SoundButtonAllGame();
        // Opens SystemHeroSupport without closing this panel.
        SystemHeroSupport.SetActive(true);
    }

    public void OnclickIconUse(int typeIcon) // remove and add đến tương ứng
    {
        AudioController.Instance.SoundButtonAllGame();
        // The clone starts at the slot icon and heads to posIconNotUse[typeIcon]; the available
        // row is redrawn only when that tween ends.
        iconToNotUse = Instantiate(iconDotween[typeIcon], iconUse[typeIcon].transform.position, Quaternion.identity);
        // For heroes only a slot holding exactly this index is cleared, so the other hero slot
        // keeps its choice; the slot icon vanishes at once, while the available icon reappears
        // through ShowIconHero.
        if (typeIcon >= 0 && typeIcon < 5)      //hero
        {
            iconToNotUse.transform.DOMove(posIconNotUse[typeIcon].position, 0.5f).SetEase(Ease.Linear).OnComplete(ShowIconHero);
            for (int i = 0; i < 2; i++)     // vi tri 0,1
            {
                if (GameManager.UnitSelect[i] == typeIcon)
                {
                    iconUse[GameManager.UnitSelect[i]].SetActive(false);
                    GameManager.UnitSelect[i] = -1;
                    // 2 ô lựa chọn tùy mình nên không còn kích hoạt ẩn hiện gì
                }
            }
        }
        else if (typeIcon >= 5 && typeIcon < 9)      ///skill
        {
            iconToNotUse.transform.DOMove(posIconNotUse[typeIcon].position, 0.5f).SetEase(Ease.Linear).OnComplete(ShowIcon1);
            // In a skill or item group the slot is cleared whatever icon was clicked and all four
            // slot icons are hidden, so ShowIcon1 then finds -1 and re-enables every icon of the
            // group. The branches for 9–24 repeat this with slots 3 to 6.
            GameManager.UnitSelect[2] = -1;
            for (int i = 5; i < 9; i++)     
            {
                iconUse[i].SetActive(false);
            }
        }
        else if (typeIcon >= 9 && typeIcon < 13)      ///skill
        {
            iconToNotUse.transform.DOMove(posIconNotUse[typeIcon].position, 0.5f).SetEase(Ease.Linear).OnComplete(ShowIcon2);
            GameManager.UnitSelect[3] = -1;
            for (int i = 9; i < 13; i++)
            {
                iconUse[i].SetActive(false);
            }
        }
        else if (typeIcon >= 13 && typeIcon < 17)      /// item1
        {
            iconToNotUse.transform.DOMove(posIconNotUse[typeIcon].position, 0.5f).SetEase(Ease.Linear).OnComplete(ShowIcon3);
            GameManager.UnitSelect[4] = -1;
            for (int i = 13; i < 17; i++)
            {
                iconUse[i].SetActive(false);
            }
        }
        else if (typeIcon >= 17 && typeIcon < 21)      /// item2
        {
            iconToNotUse.transform.DOMove(posIconNotUse[typeIcon].position, 0.5f).SetEase(Ease.Linear).OnComplete(ShowIcon4);
            GameManager.UnitSelect[5] = -1;
            for (int i = 17; i < 21; i++)
            {
                iconUse[i].SetActive(false);
            }
        }
        else if (typeIcon >= 21 && typeIcon < 25)      /// item3
        {
            iconToNotUse.transform.DOMove(posIconNotUse[typeIcon].position, 0.5f).SetEase(Ease.Linear).OnComplete(ShowIcon5);
            GameManager.UnitSelect[6] = -1;
            for (int i = 21; i < 25; i++)
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    public void OnclickIconNotUse(int typeIcon)
    {
        AudioController.Instance.SoundButtonAllGame();
        // UnitSelect and the group's available row change right away; the slot icon itself appears
        // only when the tween calls the matching Delete… method.
        iconToUse = Instantiate(iconDotween[typeIcon], iconNotUse[typeIcon].transform.position, Quaternion.identity);
        if (typeIcon >= 0 && typeIcon < 5)      //hero
        {
            // The first hero goes to slot 0; once slot 0 is filled, each further pick goes to slot
            // 1 and replaces what it held. Example: slots (2, -1), click 4 gives (2, 4); clicking
            // 1 next gives (2, 1), and icon 4 returns to the available row in the loop below.
            if (GameManager.UnitSelect[0] == -1)
            {
                iconToUse.transform.DOMove(posDelete[0].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIconHero);
                GameManager.UnitSelect[0] = typeIcon;
            }
            else if (GameManager.UnitSelect[0] != -1)
            {
                iconToUse.transform.DOMove(posDelete[1].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIconHero);
                GameManager.UnitSelect[1] = typeIcon;
            }
            // Recomputes the whole hero row from both slots rather than hiding only typeIcon, so a
            // hero displaced from slot 1 becomes available again.
            for (int i = 0; i < 5; i++)
            {
                if (i == GameManager.UnitSelect[0] || i == GameManager.UnitSelect[1])
                {                    
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
        }
        else if (typeIcon >= 5 && typeIcon < 9)      ///skill
        {
            // The clicked icon replaces any earlier choice in slot 2, and the loop hides only the
            // new choice, which puts the previous one back in the available row. The branches for
            // 9–24 repeat this with slots 3 to 6.
            iconToUse.transform.DOMove(posDelete[2].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIcon1);
            GameManager.UnitSelect[2] = typeIcon;
            for (int i = 5; i < 9; i++)
            {
                if (i == typeIcon)
                {                    
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
        }
        else if (typeIcon >= 9 && typeIcon < 13)      ///skill
        {
            iconToUse.transform.DOMove(posDelete[3].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIcon2);
            GameManager.UnitSelect[3] = typeIcon;
            for (int i = 9; i < 13; i++)
            {
                if (i == typeIcon)
                {                    
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
        }
        else if (typeIcon >= 13 && typeIcon < 17)      /// item1
        {
            iconToUse.transform.DOMove(posDelete[4].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIcon3);
            GameManager.UnitSelect[4] = typeIcon;
            for (int i = 13; i < 17; i++)
            {
                if (i == typeIcon)
                {                    
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
        }
        else if (typeIcon >= 17 && typeIcon < 21)      /// item2
        {
            iconToUse.transform.DOMove(posDelete[5].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIcon4);
            GameManager.UnitSelect[5] = typeIcon;
            for (int i = 17; i < 21; i++)
            {
                if (i == typeIcon)
                {                    
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
        }
        else if (typeIcon >= 21 && typeIcon < 25)      /// item3
        {
            iconToUse.transform.DOMove(posDelete[6].position, 0.5f).SetEase(Ease.Linear).OnComplete(DeleteIcon5);
            GameManager.UnitSelect[6] = typeIcon;
            for (int i = 21; i < 25; i++)
            {
                if (i == typeIcon)
                {                    
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
        }
    }

    void DeleteIconHero() // xóa icon chọn sao vào vị trí
    {
        for (int i = 0; i < 5; i++) //duyệt hết unit
        {
            // Called when the choose tween ends: each chosen hero is moved to the position of the
            // slot that holds it, and every other hero icon is hidden. With both slots at -1 no
            // index matches, so all five are hidden.
            if (i == GameManager.UnitSelect[0])
            {
                iconUse[i].SetActive(true);
                iconUse[i].transform.position = posDelete[0].position;
            }
            else if (i == GameManager.UnitSelect[1])
            {
                iconUse[i].SetActive(true);
                iconUse[i].transform.position = posDelete[1].position;
            }
            else
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    void DeleteIcon1()
    {
        // Shows only the icon stored in UnitSelect[2] and hides the rest; with the slot at -1 all
        // four are hidden.
        for (int i = 5; i < 9; i++) //duyệt hết unit
        {
            if (i == GameManager.UnitSelect[2])
            {
                iconUse[i].SetActive(true);
            }
            else
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    void DeleteIcon2()
    {
        // Same rule for slot 3 over indices 9–12.
        for (int i = 9; i < 13; i++) //duyệt hết unit
        {
            if (i == GameManager.UnitSelect[3])
            {
                iconUse[i].SetActive(true);
            }
            else
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    void DeleteIcon3()
    {
        // Same rule for slot 4 over indices 13–16.
        for (int i = 13; i < 17; i++) //duyệt hết unit
        {
            if (i == GameManager.UnitSelect[4])
            {
                iconUse[i].SetActive(true);
            }
            else
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    void DeleteIcon4()
    {
        // Same rule for slot 5 over indices 17–20.
        for (int i = 17; i < 21; i++) //duyệt hết unit
        {
            if (i == GameManager.UnitSelect[5])
            {
                iconUse[i].SetActive(true);
            }
            else
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    void DeleteIcon5()
    {
        // Same rule for slot 6 over indices 21–24.
        for (int i = 21; i < 25; i++) //duyệt hết unit
        {
            if (i == GameManager.UnitSelect[6])
            {
                iconUse[i].SetActive(true);
            }
            else
            {
                iconUse[i].SetActive(false);
            }
        }
    }

    void ShowIconHero()         // hiện icon trên thanh lựa chọn
    {
        for (int i = 0; i < 5; i++) //duyệt hết unit
        {
            // Runs when the remove tween ends and reads UnitSelect at that moment, so it also
            // reflects any click made during the 0.5 s flight. An empty slot matches no index in
            // 0–4, so every unchosen hero is shown.
            if (i == GameManager.UnitSelect[0] || i == GameManager.UnitSelect[1])
            {
                iconNotUse[i].SetActive(false);
            }
            else
            {
                iconNotUse[i].SetActive(true);
            }
        }
    }

    void ShowIcon1()         // hiện icon trên thanh lựa chọn
    {
        for (int i = 5; i < 9; i++) //duyệt hết unit
        {
            // The -1 test gives the same result as the inner comparison alone, since no index in
            // 5–8 equals -1; an empty slot shows all four icons.
            if (GameManager.UnitSelect[2] != -1)
            {
                if (i == GameManager.UnitSelect[2])
                {
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
            else
            {
                iconNotUse[i].SetActive(true);
            }                       
        }
    }

    void ShowIcon2()         // hiện icon trên thanh lựa chọn
    {
        for (int i = 9; i < 13; i++) //duyệt hết unit
        {
            // Same rule for slot 3 over indices 9–12.
            if (GameManager.UnitSelect[3] != -1)
            {
                if (i == GameManager.UnitSelect[3])
                {
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
            else
            {
                iconNotUse[i].SetActive(true);
            }            
        }
    }

    void ShowIcon3()         // hiện icon trên thanh lựa chọn
    {
        for (int i = 13; i < 17; i++) //duyệt hết unit
        {            
            // Same rule for slot 4 over indices 13–16.
            if (GameManager.UnitSelect[4] != -1)
            {
                if (i == GameManager.UnitSelect[4])
                {
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
            else
            {
                iconNotUse[i].SetActive(true);
            }
        }
    }

    void ShowIcon4()         // hiện icon trên thanh lựa chọn
    {
        for (int i = 17; i < 21; i++) //duyệt hết unit
        {
            // Same rule for slot 5 over indices 17–20.
            if (GameManager.UnitSelect[5] != -1)
            {
                if (i == GameManager.UnitSelect[5])
                {
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
            else
            {
                iconNotUse[i].SetActive(true);
            }            
        }
    }

    void ShowIcon5()         // hiện icon trên thanh lựa chọn
    {
        for (int i = 21; i < 25; i++) //duyệt hết unit
        {
            // Same rule for slot 6 over indices 21–24.
            if (GameManager.UnitSelect[6] != -1)
            {
                if (i == GameManager.UnitSelect[6])
                {
                    iconNotUse[i].SetActive(false);
                }
                else
                {
                    iconNotUse[i].SetActive(true);
                }
            }
            else
            {
                iconNotUse[i].SetActive(true);
            }
        }
    }

    public void CheckLevelCharacter()
    {
        // The bg_select length decides how many indices of levelUpgradeUnit and iconNotUse are
        // read. A unit at level 0 is left as it is, and nothing here turns a collider off again.
        for (int i = 0; i < bg_select.Length; i++)
        {
            if (GameManager.levelUpgradeUnit[i] > 0)
            {
                bg_select[i].SetActive(false);
                iconNotUse[i].GetComponent<Collider>().enabled = true;
            }
        }
    }
}
