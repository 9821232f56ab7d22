/*
 * Keeps a player's saved record: an Account with a star count, purchase flags, room position and
 * timestamps, and an Account_Orders list of purchase orders. Both are Serializable, so their
 * public fields can be saved and restored as plain data. Account_Orders.newOrder takes the Account
 * it belongs to. It maps a store product id to a fixed display label, sets the matching purchase
 * flag on that Account, and appends the order unless an order with the same label is already
 * stored. Account.isPassShowADS then reads those flags.
 */
using System;
using System.Collections.Generic;     // List

[Serializable]
public class Order {
	
	public string order_id = string.Empty;
	public string order_product_id = string.Empty;
	public string order_time = string.Empty;
	
} // class Order

[Serializable]
public class Account_Orders {
	
	/// <summary>
	/// Only newOrder appends to this list; checkOrder scans it linearly.
	/// </summary>
	public List<Order> buy_order_list = new List<Order>();
	
	public Account_Orders() {
	}
	
	/// <summary>
	/// 清除訂單資料
	/// </summary>
	public void clean() {
		buy_order_list.Clear();
	}
	
	/// <summary>
	/// 顯示訂單資訊
	/// </summary>
	/// <returns>A <see cref="System.String"/> that represents the current <see cref="Account_Orders"/>.</returns>
	public override string ToString() {
		string s = "Account_Orders( " + buy_order_list.Count + " ) \n";
		
		foreach(Order d in buy_order_list) {
			s = s + "\t    item : " + d.order_id + "," + d.order_product_id + "," + d.order_time + ",\n";
		} // for
		
		return s;
	} // function ToString()
	
	/// <summary>
	/// Ordinal, case-sensitive match on the stored product label; an empty list gives false.
	/// </summary>
	private bool checkOrder(string order_product_id) {
		bool isExist = false;
		foreach(Order d in buy_order_list) {
			if ( String.Equals(order_product_id,d.order_product_id,StringComparison.Ordinal) == true ) {
				return true;
			}
		} // for
		
		return isExist;
	} // function checkOrder()
	
	public void newOrder(Account oAccount,string sId,string order_product_id) {

		// ====== data initial .........
		if ( buy_order_list == null ) {
			buy_order_list = new List<Order>();
		}
		
		Order oOrder = new Order();
		
		oOrder.order_id = sId;
		oOrder.order_product_id = order_product_id;
		// Local time in the current culture's default format, kept as text.
		oOrder.order_time = DateTime.Now.ToString();
		
		// The purchase flag is set before the duplicate check, so buying the same product again
		// still leaves the flag at 1. An unknown product id keeps its raw id as the label and sets
		// no flag.
		if( String.Equals(order_product_id,IAPManager.PRODUCT_ID_AH2_1_CAFE,StringComparison.Ordinal) == true ) {
			oOrder.order_product_id = "1咖啡招待";
			oAccount.buy_1_cafe = 1;
		} else if( String.Equals(order_product_id,IAPManager.PRODUCT_ID_AH2_TEAM_CAFE,StringComparison.Ordinal) == true ) {
			oOrder.order_product_id = "2定食招待";
			oAccount.buy_team_cafe = 1;
		} else if( String.Equals(order_product_id,IAPManager.PRODUCT_ID_AH2_LIKE_GAME,StringComparison.Ordinal) == true ) {
			oOrder.order_product_id = "3全心全意";
			oAccount.buy_like_game = 1;
		} else if( String.Equals(order_product_id,IAPManager.PRODUCT_ID_AH2_NO_ADS,StringComparison.Ordinal) == true ) {
			oOrder.order_product_id = "0移除廣告 ";
			oAccount.buy_no_ads = 1;
		}

		// Orders are stored under the label set above, so that is what a repeat is checked against.
		if ( checkOrder(oOrder.order_product_id) == true ) {
			return;
		}

		buy_order_list.Add(oOrder);
		
	} // function newOrder()
	
} // clsss Account_Orders

[Serializable]
public class Account {
	
	public long m_serial;
	
	public long stars;
	
	/// <summary>
	/// Purchase flags: newUser clears them to 0 and newOrder sets them to 1; any value above 0
	/// counts as bought.
	/// </summary>
	public long buy_1_cafe;
	public long buy_team_cafe;
	public long buy_like_game;
	public long buy_no_ads;

	public int RoomID;
	public int SubRoomID;
	public int RoomST;
	
	public string start_time = string.Empty;
	public string last_time = string.Empty;
	
	public Account() {
		
	}
	
	public void newUser() {
		
		m_serial = tool_new_guid();
		
		start_time  = DateTime.Now.ToString();
		last_time  = DateTime.Now.ToString();
		
		buy_1_cafe = 0;
		buy_team_cafe = 0;
		buy_like_game = 0;
		buy_no_ads = 0;
		
	} // function newUser()

	public long addStar(long addStar) {
		stars = stars + addStar;
		return stars;
	}

	public void touch() {
		last_time = DateTime.Now.ToString();
	} // function touch()
	
	/// <summary>
	/// True when any one of the four purchase flags is above 0, so each paid product also turns off
	/// ads.
	/// </summary>
	public bool isPassShowADS() {
		bool isPass = false;
		
		if( buy_1_cafe > 0 ) { 
			isPass = true;
		} else if( buy_team_cafe > 0 ) { 
			isPass = true;
		} else if( buy_like_game > 0 ) { 
			isPass = true;
		} else if( buy_no_ads > 0 ) { 
			isPass = true;
		} // if
		
		return isPass;
	}

	public override string ToString() {
		return	"Account( "+ m_serial + " ) \n" +
			"\t stars( "+ stars + " ) \n" +
			"\t buy_1_cafe( "+ buy_1_cafe + " ) \n" +
			"\t buy_team_cafe( "+ buy_team_cafe + " ) \n" +
			"\t buy_like_game( "+ buy_like_game + " ) \n" +
			"\t buy_no_ads( "+ buy_no_ads + " ) \n" +
			"\t RoomID( "+ RoomID + " ) \n" +
			"\t SubRoomID( "+ SubRoomID + " ) \n" +
			"\t RoomST( "+ RoomST + " ) \n" +
			"\t start_time( "+ start_time + " ) \n" +
			"\t last_time( "+ last_time + " ) \n";
	} // function

	public long tool_new_guid(){
		Guid gid = Guid.NewGuid();
		Byte[] ba = gid.ToByteArray();
		// Takes the first 8 bytes of a fresh GUID as a 64-bit serial, which may be negative.
		long gid_long =  BitConverter.ToInt64(ba, 0);
		
		return gid_long;
	}	

} // class Account
