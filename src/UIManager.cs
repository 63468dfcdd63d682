/*
 * Keeps one instance and drives an Animator's UpsellLoading and Upsell bools from coroutines. The
 * loading sequence waits 0.25 s, plays the loading state for 2 s, then activates _mainGame and
 * opens its layout 0; the show and hide calls set the Upsell bool.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField]
    private Animator _anim;

    [SerializeField]
    private GameObject _mainGame;

    public static UIManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void ShowUpsellLoading()
    {
        StartCoroutine(UpsellLoading_Routine());
    }

    public void ShowUpsell()
    {
        StartCoroutine(Upsell_Routine(true));
    }

    public void HideUpsell()
    {
        StartCoroutine(Upsell_Routine(false));
    }

    IEnumerator UpsellLoading_Routine()
    {
        yield return new WaitForSeconds(0.25f);

        _anim.SetBool("UpsellLoading", true);

        yield return new WaitForSeconds(2f);
        _anim.SetBool("UpsellLoading", false);
        _mainGame.SetActive(true);
        // Lets the frame in which _mainGame was enabled finish before its Manager is asked to open
        // layout 0.
        yield return new WaitForEndOfFrame();
        _mainGame.GetComponent<chanceCalc.Manager>().OpenLayout(0);
        yield return null;
    }

    IEnumerator Upsell_Routine(bool v)
    {
        if (v)
        {
            _anim.SetBool("Upsell", true);
        }
        else
        {
            _anim.SetBool("Upsell", false);
        }
        yield return null;
    }
}
