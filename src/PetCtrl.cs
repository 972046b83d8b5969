/*
 * Holds the scene's pets and, when the Tutorial pref is nonzero at enable, activates the one saved
 * under IdPet. It forwards ultimate requests to that pet, and its IsUlti flag is read by pet
 * bullets to pick their damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetCtrl : MonoBehaviour
{
    public static PetCtrl Ins;
    public List<GameObject> LstPet;
    public PetCs Pet;
    public bool IsUlti;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        IsUlti = false;
        if (PlayerPrefs.GetInt("Tutorial", 0) != 0)
        {
            SetPet();
        }
    }

    public void SetPet()
    {
        // An id of -1 turns every pet off; an id past the end of the list also leaves all pets off
        // and keeps the previous Pet, which Ultimate then still calls.
        var id = PlayerPrefs.GetInt("IdPet", 0);
        for (var i = 0; i < LstPet.Count; i++)
        {
            if (id == -1)
                LstPet[i].SetActive(false);
            else if (i == id)
            {
                LstPet[i].SetActive(true);
                Pet = LstPet[i].GetComponent<PetCs>();
            }
            else
                LstPet[i].SetActive(false);
        }
    }

    public void Ultimate()
    {
        Pet.Ultimate();
    }
}
