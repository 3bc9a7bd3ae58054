/*
 * Lists entity kinds, covering names, items, lists and transaction types, with explicit numbering
 * that fixes each member's integer value.
 */
namespace QBSearchIndexer
{
public enum EntityTypes {
		/// <summary>
		/// Starting at 1 means no member has value 0, so default(EntityTypes) or an unset field
		/// matches no named kind.
		/// </summary>
		CUSTOMER = 1, 				//1
		VENDOR,						//2
		EMPLOYEE,					//3
		OTHER_NAMES,				//4
		ACCOUNT, 					//5
		FIXED_ASSET_ITEM,			//6
		ITEM_ASSEMBLIES,			//7
		ITEM_GROUP, 				//8
		ITEM_SALES_TAX_GROUP,		//9
		ITEM_INVENTORY,				//10
		ITEM_LIST,					//11
		ITEM_PAYMENT,				//12
		ITEM_SALES_TAX,				//13
		ITEM_SUBTOTAL,				//14
		PAYROLL_ITEM,				//15
		PRICE_LEVEL,				//16
		TIME_ACTIVITY,				//17
		TODO_LIST,					//18
		SITE,						//19
		ITEM_SITE,					//20
        INVOICE,                    //21
        ESTIMATE,                   //22
        CHECK,                      //23
        DEPOSIT,                    //24
        SALES_ORDER,                //25
        SALES_RECEIPT,              //26
        PURCHASE_ORDER,             //27
        PAYMENT,                    //28
        BILL,                       //29
        BILL_CCARD,                 //30
        BILL_CREDITS,               //31
        BILL_PAYMENTS,              //32
        SALES_TAX_PAYMENTS,         //33
        ITEM_RECEIPTS,              //34
        CREDIT_CARDCHARGE,          //35
        CCARD_CREDITS,              //36
        CCARD_REFUND,               //37
        CREDIT_MEMO,                //38
        JOURNAL_ENTRY,              //39
        BUILD_ASSEMBLY,             //40
        INVENTORY_ADJUSTMENT,       //41
        STATEMENT_CHARGE,           //42
        TRANSFERS,                  //43
        INVENTORY_TRANSFER,         //44
        PAYCHECK,                   //45
        PAYROLL_LIABILITY_CHECK,    //46
        LIABILITY_ADJUSTMENT,       //47
        YTD_ADJUSTMENT,             //48
        ATTACHED_DOC,               //49
        MENU_ITEM,                  //50
        TRANSACTIONS,               //51
        ITEMS,                      //52
        LEADS,                      //53
        OTHERS,                      //54
    /// <summary>
    /// The jump to 100 leaves 55 through 99 unassigned; the members after it count on implicitly,
    /// giving 101 and 102.
    /// </summary>
    SUPERCHECK = 100,           //100
    SUSPENSEPAYCHECK,           //101
	/// <summary>
	/// NONE takes the highest value rather than 0, so it is not the default of the enum.
	/// </summary>
	NONE						//102
}
}
