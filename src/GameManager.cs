/*
 * Keeps one instance, starts the UIManager loading sequence on start, caches the
 * chanceCalc.Manager from _mainGame, and turns Escape into quitting or reopening layout 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [SerializeField]
    private MonoBehaviour _mainGame;

    internal int currentScene;

    private chanceCalc.Manager _manager;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second copy removes only this component, leaving its GameObject and the first
            // instance in place.
            Destroy(this);
        }
    }

    void Start()
    {
        // UIManager.instance is set in UIManager's Awake, which runs before Start for objects
        // loaded with the scene.
        UIManager.instance.ShowUpsellLoading();
        _manager = _mainGame.GetComponent<chanceCalc.Manager>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // currentScene is the layout OpenLayout opened last: back quits from layout 0 and
            // returns to it from the others.
            if (currentScene == 0)
            {
                Application.Quit();
            }
            else
            {
                _manager.OpenLayout(0);
            }
        }
    }
}
