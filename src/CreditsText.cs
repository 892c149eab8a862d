/*
 * Fills two multi-line labels with credit text read from XML text assets, one per language. While
 * the credits panel is shown, it scrolls the label for the current language. Start runs its steps
 * in order: scene objects are found, the assets are loaded, then each label is filled. Each frame
 * Update either places the active label at dy, applies touch drag and clamps dy between two
 * screen-derived limits, or it moves both labels and the overlay just below the screen and resets
 * dy to the top-centre point.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class CreditsText : MonoBehaviour
{

    /// <summary>
    /// Index 0 holds the EN asset and index 1 the RU asset. loadEngCredits and loadRusCredits
    /// depend on this order.
    /// </summary>
    private TextAsset[] langFiles;
    private UILabel ruslabelCredits, englabelCredits;
    private UITexture texBlackOut;
    /// <summary>
    /// World position where the visible label is placed each frame. Touch drags update it, and
    /// panelShow clamps it.
    /// </summary>
    private UnityEngine.Vector3 dy;
    private UnityEngine.Camera cameraDrawGui;
    GuiMainMenu ui = new GuiMainMenu();

	// Use this for initialization
	void Start () 
    {
        findNguiObjects();
        loadTextAssets();
        loadRusCredits();
        loadEngCredits();
	}

	// Update is called once per frame
	void Update () 
    {
	    if (CreditsPanel.isShow)
        {
            panelShow();
        }
        else
        {
            panelHide();
        }
	}

    private void findNguiObjects()
    {
        englabelCredits = GameObject.Find("en_Credits").GetComponent<UILabel>();
        ruslabelCredits = GameObject.Find("ru_Credits").GetComponent<UILabel>();
        // The scene must contain objects with these exact names. A failed Find returns null, and
        // the GetComponent call on it then throws.
        texBlackOut = GameObject.Find("zatmenie").GetComponent<UITexture>();
        cameraDrawGui = GameObject.Find("ui_camera").GetComponent<UnityEngine.Camera>();
    }

    private void loadTextAssets()
    {
        langFiles = new TextAsset[2];
        langFiles[0] = (TextAsset)UnityEngine.Resources.Load("DiabloGeek_EN", typeof(TextAsset));
        langFiles[1] = (TextAsset)UnityEngine.Resources.Load("DiabloGeek_RU", typeof(TextAsset));
    }

    private void loadRusCredits()
    {
        var doc = new XmlDocument();
        // A null resolver stops the parser from fetching external entities or DTDs while reading
        // the asset text.
        doc.XmlResolver = null;
        doc.Load(new StringReader(langFiles[1].text));
        // The inner XML of every credits element is appended in document order, with no separator
        // between elements.
        XmlNodeList creditsText = doc.GetElementsByTagName("credits");
        for (int i = 0; i < creditsText.Count; i++)
        {
            Debug.Log(creditsText[i].InnerXml);
            ruslabelCredits.multiLine = true;
            ruslabelCredits.text += creditsText[i].InnerXml;
        }

        // Scale follows screen width. On a 1280-pixel-wide screen, 1280 / 30 gives 42 after
        // integer division, applied to x and y.
        ruslabelCredits.transform.localScale = new Vector3(textScale(), textScale(), 1);
        // dy starts at the world point of the screen's top centre. Both load methods assign the
        // same value, so their order does not affect it.
        dy = cameraDrawGui.ScreenToWorldPoint(
            new Vector3(
                UnityEngine.Screen.width / 2,
                UnityEngine.Screen.height,
                0));    
    }

    private void loadEngCredits()
    {
        var doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(new StringReader(langFiles[0].text));
        XmlNodeList creditsText = doc.GetElementsByTagName("credits");
        for (int i = 0; i < creditsText.Count; i++)
        {
            Debug.Log(creditsText[i].InnerXml);
            englabelCredits.multiLine = true;
            englabelCredits.text += creditsText[i].InnerXml;
        }

        englabelCredits.transform.localScale = new Vector3(textScale(), textScale(), 1);
        dy = cameraDrawGui.ScreenToWorldPoint(
            new Vector3(
                UnityEngine.Screen.width / 2,
                UnityEngine.Screen.height,
                0));
    }

    private void panelShow()
    {
        texBlackOut.transform.position = cameraDrawGui.ScreenToWorldPoint(new Vector3(0, 0, 0));
        if (MainMenu.lang == "en")
        {
            englabelCredits.transform.position = dy;
        }
        else 
        {
            ruslabelCredits.transform.position = dy;
        }
        // Only the first touch counts. Its vertical pixel delta is scaled by 0.007, so a 100-pixel
        // drag moves the label by 0.7 world units.
        if (UnityEngine.Input.touches.Length > 0){
            if (UnityEngine.Input.touches[0].phase == TouchPhase.Moved)
            {
                float dSize = UnityEngine.Input.touches[0].deltaPosition.y;
                if (MainMenu.lang == "en")
                {
                    englabelCredits.transform.position += new Vector3(0, dSize * 0.007f, 0);
                    dy = englabelCredits.transform.position;
                }
                else
                {
                    ruslabelCredits.transform.position += new Vector3(0, dSize * 0.007f, 0);
                    dy = ruslabelCredits.transform.position;
                }
            }
        }
        // Both limits are recomputed every frame. posStart treats the printed text height as a
        // screen y; posEnd uses the screen height. If the two bounds cross, the second check runs
        // last and leaves dy at posEnd. The clamped dy reaches the label at the next frame's
        // placement.
        if (dy.y > cameraDrawGui.ScreenToWorldPoint(posStart()).y)
        {
            dy = cameraDrawGui.ScreenToWorldPoint(posStart());
        }
        if (dy.y < cameraDrawGui.ScreenToWorldPoint(posEnd()).y)
        {
            dy = cameraDrawGui.ScreenToWorldPoint(posEnd());
        }
    }

    private void panelHide()
    {
        // A screen y of -1 is just below the bottom edge. Hiding parks both labels there and puts
        // the overlay at the same height.
        ruslabelCredits.transform.position = cameraDrawGui.ScreenToWorldPoint(
            new Vector3(
                UnityEngine.Screen.width / 2,
                -1,
                0));
        englabelCredits.transform.position = cameraDrawGui.ScreenToWorldPoint(
            new Vector3(
                UnityEngine.Screen.width / 2,
                -1,
                0));
        dy = cameraDrawGui.ScreenToWorldPoint(
                new Vector3(
                    UnityEngine.Screen.width / 2,
                    UnityEngine.Screen.height,
                    0));
        texBlackOut.transform.position = cameraDrawGui.ScreenToWorldPoint(new Vector3(0, -1, 0));
    }
    private float getTextHeight()
    {
        Vector2 size = ruslabelCredits.font.CalculatePrintedSize(ruslabelCredits.text, true, UIFont.SymbolStyle.None) * textScale();
        Debug.Log(size.y.ToString());
        // Height is measured with the active language's label font and text, then scaled by
        // textScale. posStart uses it directly as a screen y.
        if (MainMenu.lang == "en")
        {
            return (englabelCredits.font.CalculatePrintedSize(englabelCredits.text, true, UIFont.SymbolStyle.None) * textScale()).y;
        }
        return (ruslabelCredits.font.CalculatePrintedSize(ruslabelCredits.text, true, UIFont.SymbolStyle.None) * textScale()).y;
    }

    private float textScale()
    {
        // Both operands are int, so the fraction is dropped before conversion to float: 800 / 30
        // gives 26, not 26.67.
        return (UnityEngine.Screen.width) / 30;
    }
    private Vector3 posStart()
    {
        return new Vector3(UnityEngine.Screen.width / 2, getTextHeight(), 0);
    }

    private Vector3 posEnd()
    {
        return new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height, 0);
    }
}
