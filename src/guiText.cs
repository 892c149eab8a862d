/*
 * Binds a scene UILabel to localized text. Each constructor loads the Localization XML resource
 * and finds the label and the UI camera by name. It fills the label from elements named after the
 * language and node, then hides the label. show and hide move the label to a screen point or far
 * off screen, and setSize scales it.
 */
using UnityEngine;
using System.Xml; 

public class guiText{

	private TextAsset langFile;
	private XmlDocument langXml; 
	private Camera cameraDrawGui;
	private UILabel Text;
	public string globLang;
	private string nodeName;
	private Vector3 position;

	public guiText(string nameLabel, string node){
		nodeName=node;
		globLang=MainMenu.lang;
		loadLangAssets();
		initXmlFiles();
		getObj(nameLabel);
		hide();
	}
	
	public guiText(string nameLabel, string node, int x){
		nodeName=node;
		globLang=MainMenu.lang;
		loadLangAssets();
		initXmlFiles();
		getObj(nameLabel, x);
		hide();
	}
	
	private void loadLangAssets(){
		langFile= (TextAsset)Resources.Load("Localization", typeof(TextAsset));	
	}
	
	private void initXmlFiles(){
		langXml = new XmlDocument();
		// With a null resolver, loading fetches no external DTDs or entities.
		langXml.XmlResolver = null;
		langXml.Load(new System.IO.StringReader(langFile.text));
	}
	
	private string getNode() {
		string str=string.Empty;
		// Example: language "en" and node "credits" match every en_credits element, and their
		// contents are joined; if nothing matches, the text is empty.
		XmlNodeList tag = langXml.GetElementsByTagName(globLang+"_"+nodeName);
		for(int i = 0; i < tag.Count; i++){
			str+=tag[i].InnerXml;
		}
		return str;
	}
	
	private void getObj(string name) {
		Text = GameObject.Find (name).GetComponent<UILabel>();
		cameraDrawGui = GameObject.Find ("ui_camera").GetComponent<Camera>();
		Text.text=getNode();
	}
	
	private void getObj(string name, int x){
		Text = GameObject.Find (name).GetComponent<UILabel>();
		cameraDrawGui = GameObject.Find ("ui_camera").GetComponent<Camera>();
		// The integer follows the localized text after a space, as with the total score on the
		// level-select screen.
		Text.text=getNode() + " " + x;
	}

	private Vector3 setPosition(float x, float y) {

		position = cameraDrawGui.ScreenToWorldPoint(new Vector3(x, y, 0)); 
		return position;
	}
	
	private Vector3 hidePosition() {
		position = cameraDrawGui.ScreenToWorldPoint(new Vector3(-10000, -10000, 0));
		return position;
	}
	
	public void show(float _x, float _y) {
		globLang=MainMenu.lang;
		Text.transform.position = setPosition(_x, _y);
		
	}
	
	public void hide() {
		globLang=MainMenu.lang;
		Text.transform.position = hidePosition();

	}
	public float getTextHeight(float textSize) {
		// Example: a printed height of 1 on a 640-pixel-high screen gives 1 × 640 / 320 × 20 = 40.
		return (Text.font.CalculatePrintedSize(Text.text, true, UIFont.SymbolStyle.None) * Screen.height / 320 * 20).y;

	}
	
	public void setSize(float x){
		// Base scale 45, or 55 on screens above 800 pixels, times x: x = 1.2 on a 1080-pixel
		// screen gives 66.
		float size=45;
		if(Screen.height > 800) {
			size=55;
		
		}
		Text.transform.localScale = new Vector3(size *x, size*x, 1);
	}
	
	private float getSize(float x){
		float size=45;
		return size*x;
	}
}
