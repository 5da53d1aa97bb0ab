/*
 * Gathers one return-goods result: device, room, bed, card and number fields plus the returned
 * goods.
 */
using System.Collections.Generic;
using BribeRo.Model;

namespace BribeRo.DelegateModel
{
	public class ReturnGoodsResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public string strRoomNumber;

		public string strBedNumber;

		public string strBuZhangNumber;

		public string strKeRenCardID;

		public string strJiShiNumber;

		public List<GoodsInfo> listGoods;

		public ReturnGoodsResult()
		{
			bellDeviceInfo = new BellDeviceInfo();
			strRoomNumber = "";
			strBedNumber = "";
			strBuZhangNumber = "";
			strKeRenCardID = "";
			strJiShiNumber = "";
			// Callers can add goods straight away without a null check.
			listGoods = new List<GoodsInfo>();
		}
	}
}
