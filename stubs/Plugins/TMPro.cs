// Stand-in for TextMeshPro's UI text component: keeps the text it is given.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text { get; set; } = "";
	}
}
