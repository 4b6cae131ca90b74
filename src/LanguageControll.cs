/*
 * Replaces a UI label's English text with a Vietnamese translation when the object becomes active.
 * OnEnable reads the first Text component on the same GameObject. When Util.checkLanguage()
 * returns true, it looks the current string up in a fixed table of exact English phrases and
 * writes back the matching translation. Text that matches no entry is left as it is, and so is
 * every label when the check returns false.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class LanguageControll : MonoBehaviour
{
	
	private void OnEnable()
	{
		// GetComponents<Text>()[0] needs at least one Text component on this GameObject; with
		// none, indexing the empty array throws before any language check runs.
		string comp = gameObject.GetComponents<Text>()[0].text;
		

		if (Util.checkLanguage())
		{
			// Matching is exact and case-sensitive, so "RECEIVE" and "Receive" map to different
			// strings, and a label with extra spaces or different punctuation falls through
			// unchanged. Once replaced, the text no longer matches any case, so enabling the
			// object again leaves it translated rather than translating it twice.
			switch (comp)
			{
				case "SETTING":
					gameObject.GetComponents<Text>()[0].text = "CÀI ĐẶT";
					break;
				case "Music":
					gameObject.GetComponents<Text>()[0].text = "Nhạc";
					break;
				case "Sound":
					gameObject.GetComponents<Text>()[0].text = "Âm thanh";
					break;
				case "DAILY TASK":
					gameObject.GetComponents<Text>()[0].text = "NHIỆM VỤ";
					break;
				// "DAILY GIFT" and "GIFT" below both produce the same translated text.
				case "DAILY GIFT":
					gameObject.GetComponents<Text>()[0].text = "QUÀ TẶNG";
					break;
				case "REWARDS":
					gameObject.GetComponents<Text>()[0].text = "PHẦN THƯỞNG";
					break;
				case "ORDERS":
					gameObject.GetComponents<Text>()[0].text = "ĐƠN HÀNG";
					break;
				case "SEND":
					gameObject.GetComponents<Text>()[0].text = "GỬI" ;
					break;
				case "SELL":
					gameObject.GetComponents<Text>()[0].text = "BÁN" ;
					break;
				case "MATERIALS":
					gameObject.GetComponents<Text>()[0].text = "NÔNG SẢN" ;
					break;
				case "PRODUCTS":
					gameObject.GetComponents<Text>()[0].text = "SẢN PHẨM" ;
					break;
				case "UPGRADE":
					gameObject.GetComponents<Text>()[0].text = "NÂNG CẤP" ;
					break;
				case "LEVEL UP":
					gameObject.GetComponents<Text>()[0].text = "LÊN CẤP" ;
					break;
				case "Yes":
					gameObject.GetComponents<Text>()[0].text = "Có";
					break;
				case "No Materials":
					gameObject.GetComponents<Text>()[0].text = "Không có sản phẩm";
					break;
				case "Reward:":
					gameObject.GetComponents<Text>()[0].text = "Thưởng:";
					break;
				case "Do you want to exit game?":
					gameObject.GetComponents<Text>()[0].text ="Bạn muốn thoát trò chơi?";
					break;
				case "Use gems to open the box containing the product":
					gameObject.GetComponents<Text>()[0].text = "Dùng đá quý mở ô chứa sản phẩm";
					break;
				case "Use gems to upgrade warehouses":
					gameObject.GetComponents<Text>()[0].text = "Dùng đá quý nâng cấp nhà kho";
					break;
				case "Open the land with:":
					gameObject.GetComponents<Text>()[0].text = "Mở ô đất với:";
					break;
				case "COMPLETE MISSION":
					gameObject.GetComponents<Text>()[0].text = "HOÀN THÀNH NHIỆM VỤ";
					break;
				case "RECEIVE":
					gameObject.GetComponents<Text>()[0].text = "NHẬN";
					break;
				case "GIFT":
					gameObject.GetComponents<Text>()[0].text = "QUÀ TẶNG";
					break;
				case "Exit":
					gameObject.GetComponents<Text>()[0].text = "Thoát";
					break;
				case "Recevied":
					gameObject.GetComponents<Text>()[0].text = "Đã nhận";
					break;
				case "Receive":
					gameObject.GetComponents<Text>()[0].text = "Nhận";
					break;
				case "Choose your character":
					gameObject.GetComponents<Text>()[0].text = "Chọn nhân vật của bạn";
					break;
				case "Harvest":
					gameObject.GetComponents<Text>()[0].text = "Thu hoạch";
					break;
				case "Continue":
					gameObject.GetComponents<Text>()[0].text = "Tiếp tục";
					break;
				case "SELECT":
					gameObject.GetComponents<Text>()[0].text = "CHỌN";
					break;
				case "Plant tree":
					gameObject.GetComponents<Text>()[0].text = "Trồng cây";
					break;
				
			}

		}
	}
}
