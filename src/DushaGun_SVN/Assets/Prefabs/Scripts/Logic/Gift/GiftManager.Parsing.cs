using System;
using System.Collections.Generic;

public partial class GiftManager
{
	private void GiftDataParsing(Dictionary<string, object> gData, bool isLocal)
	{
		string id = string.Empty;
		GetDataByType(gData, "id", ref id);
		GiftDatas gd = GetGiftData(id);
		if (gd == null)
		{
			gd = new GiftDatas { id = id };
			gDatas.Add(gd);
		}
		GetDataByType(gData, "giftName", ref gd.giftName);
		GetDataByType(gData, "giftDesc", ref gd.giftDesc);
		GetDataByType(gData, "giftType", ref gd.giftType);
		GetDataByType(gData, "giftWeight", ref gd.giftWeight);
		GetDataByType(gData, "giftAreaWeight", ref gd.giftAreaWeight);
		GetDataByType(gData, "giftIndex", ref gd.giftIndex);
		GetDataByType(gData, "popImg", ref gd.popImg);
		GetDataByType(gData, "startTime", ref gd.startTime);
		GetDataByType(gData, "endTime", ref gd.endTime);
		GetDataByType(gData, "btnName", ref gd.btnName);
		GetDataByType(gData, "btnCloseStatus", ref gd.btnCloseStatus);
		GetDataByType(gData, "giftArea", ref gd.giftArea);
		GetDataByType(gData, "popType", ref gd.popType);
		GetDataByType(gData, "popupProbability", ref gd.popupProbability);
		GetDataByType(gData, "homeIconStatus", ref gd.homeIconStatus);
		GetDataByType(gData, "limitNum", ref gd.limitNum);
		GetDataByType(gData, "confirmation", ref gd.confirmation);
		GetDataByType(gData, "SPrice", ref gd.SPrice);
		float price = gd.GiftPrice;
		GetDataByType(gData, "giftPrice", ref price);
		gd.GiftPrice = price;
		object heros;
		if (gData.TryGetValue("heros", out heros) && heros is List<object>)
		{
			gd.heros = ((List<object>)heros).ConvertAll(h => (OutfitID)Convert.ToInt32(h));
		}
	}
}
