/*
 * Holds one tutorial window with its title and description text. On Awake, unless _isSetup is set,
 * it copies the stored title and description into the labels. The Setup context menu command finds
 * the labels and button among the window's children by name, fills the text and marks the window
 * as set up, so Awake skips the copy later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialInfo : MonoBehaviour {

    [UnityEngine.SerializeField, UnityEngine.Header("HUD Items")]
    private GameObject _window;
    [UnityEngine.SerializeField]
    private Button _button;
    [UnityEngine.SerializeField]
    private Text _titleLabel;
    [UnityEngine.SerializeField]
    private Text _descriptionLabel;

    [UnityEngine.SerializeField, UnityEngine.Header("Information")]
    private string _title;
    [UnityEngine.SerializeField]
    private string _description;

    /// <summary>
    /// Serialized so a setup done from the context menu is kept; Unity's Reset message, sent when
    /// the component is reset, clears it.
    /// </summary>
    [UnityEngine.SerializeField]
    private bool _isSetup;
    /// <summary>
    /// Set by TutorialManager to the window's position in its array.
    /// </summary>
    private int _id;

    public void SetID(int id)
    {
        _id = id;
    }
    
    public void Show()
    {
        _window.SetActive(true);
    }

    public void Hide()
    {
        _window.SetActive(false);
    }

    private void Awake()
    {
        if(!_isSetup)
            Setup();
    }

    private void Setup()
    {
        if(_titleLabel != null)
        {
            _titleLabel.text = _title;
        }

        if(_descriptionLabel != null)
        {
            _descriptionLabel.text = _description;
        }
    }

    private void Reset()
    {
        _isSetup = false;
    }

    [ContextMenu("Setup")]
    private void SetupContextMenu()
    {
        SetupObjects();

        Setup();

        _isSetup = true;
    }

    private void SetupObjects()
    {
        if(_window == null)
        {
            Debug.LogError("Window is null, so can't fetch the needed objects");
            return;
        }

        // Searches the window and its active descendants; when several names match, the last match
        // in the hierarchy wins, and a name such as TitleButton matches both the title and the
        // button checks.
        Transform[] items = _window.GetComponentsInChildren<Transform>();

        foreach(var item in items)
        {
            if(item.name.Contains("Title"))
            {
                _titleLabel = item.GetComponent<Text>();
            }

            if(item.name.Contains("Description"))
            {
                _descriptionLabel = item.GetComponent<Text>();
            }

            if(item.name.Contains("Button"))
            {
                _button = item.GetComponent<Button>();
            }
        }
    }
}
