/*
 * Drives a ChargeItem that Init creates with a fixed item id, a maximum count of 20 and the
 * current auth id. Update forwards each frame to the item, and OnGUI_MAIN shows its count and
 * remaining time. Its buttons subtract one from the count, add one, or set it to 10.
 */
using UnityEngine;
using Jalvalio;
using Jalvalio.Packet;
using Jalvalio.Utils;
using JalvalioEx.Item;

namespace Jalvalio.Examples
{
	public class TestChargeItem : TestBase
	{
		private const int CHARGE_ITEMID = 2;
		private ChargeItem cgItem;
		
		public TestChargeItem()  {
		}
		
		
		public override void Init (string authid, string authseq)
		{
		    base.Init(authid, authseq);	
			cgItem = new ChargeItem(CHARGE_ITEMID, 60, authid);
			cgItem.setItemMaxCount(20);
		}	
	
		
		public override void Update()
		{
			// Before Init the item is null, so those frames are skipped.
			if(cgItem != null) {cgItem.Update();}
		}
		
		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN :	OnGUI_MAIN();		break;
			}
		}
		
		
		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
		
			if(cgItem != null)
			{
				GUILayout.BeginHorizontal(GUI.skin.box);
				GUILayout.Label("ITEM COUNT: ");
				GUILayout.Label(Util.parseString(cgItem.getItemCount()));
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal(GUI.skin.box);
				GUILayout.Label("남은 충전시간: ");
				GUILayout.Label(Util.parseString(cgItem.getRemainTime())+" 초");
				GUILayout.EndHorizontal();
								
				if(GUILayout.Button("사용"))
				{
					// A false return is ignored, so the button gives no feedback.
					if(cgItem.addItemCount(-1) == false){ }
				}	
				if(GUILayout.Button("증가"))
				{
					cgItem.addItemCount(1);
				}
				
				if(GUILayout.Button("초기화 "))
				{
					cgItem.setItemCount(10);
				}	
				
				
			}

			GUILayout.EndVertical();
			
			if(GUILayout.Button("BACK")) {Test.Instance().mTestJalvalioEx.SUBPAGE = TestJalvalioEx.PAGE_SUB.PAGE_AUNPEX_MAIN;}	
		}
	}
}
