/*
 * Builds per-gift, per-day movement reports for one shop over a date range. Both methods union two
 * grouped selects. One supplies in_out from tblGiftOut joined to tblWareHouse and tblGiftInfo, and
 * the other supplies out_in from tblWareMonitorInOut. Nulls are then turned into 0 and the rows
 * are sorted by giftcode. GetCrossTabInfo also carries the tblWareHouse giftrecord as a stock
 * column, and GetGiftOutAndIn omits it.
 */
using Database;
using System;
using System.Linq;
using System.Data.SqlServerCe;

namespace LogicLayer
{
	public class GiftOutAndIn : BussLogicBase
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetCrossTabInfo(string shopcode, string startTime, string endTime, string giftcode)
		{
			bool bOK = false;
			string strNum = "";
			// The gift filter is written twice because the two halves of the union use different
			// aliases, tg and w. Both bind the same @giftcode value.
			string strGiftCode = string.IsNullOrEmpty(giftcode) ? "" : " and tg.giftcode=@giftcode";
			string strGiftCode_W = string.IsNullOrEmpty(giftcode) ? "" : " and w.giftcode=@giftcode";
			// Taking the first 10 characters of style 120 keeps the yyyy-mm-dd part, so rows group
			// by calendar day. Because that day is converted back to datetime before between, an
			// @end at midnight still includes its whole day. in_out sums giftoutrecord minus the
			// tblGiftInfo giftrecord, and out_in sums outwarehouse minus coldrecord. Each half
			// sets the other's measure to 0, and union drops duplicate rows.
			string strSql = string.Format(@"select giftcode,giftname,convert(varchar(20),dateval,23) as dateval,isnull(giftoutrecord,0) as giftoutrecord,isnull(in_out,0) as in_out,isnull(out_in,0) as out_in,stock from (select left(convert(varchar(30),g.giftindate,120),10) as dateval,tg.giftcode,g.giftname,gf.giftrecord as giftoutrecord,sum(g.giftoutrecord-gf.giftrecord) as in_out,0 as out_in,tg.giftrecord as stock from sp_shop.tblWareHouse tg left outer join sp_shop.tblGiftOut g on g.giftcode=tg.giftcode 
left outer join sp_shop.tblGiftInfo gf on gf.giftcode=tg.giftcode where g.shopcode=@shopcode {0} and convert(datetime,left(convert(varchar(30),g.giftindate,120),10)) between @begin and @end group by tg.giftcode,g.giftname,g.giftoutrecord,tg.giftrecord,left(convert(varchar(30),g.giftindate,120),10) 
union select left(convert(varchar(30),w.giftindate,120),10) as dateval,w.giftcode,wf.giftname,0 as giftoutrecord,0 as in_out,sum(w.outwarehouse-w.coldrecord) as out_in,wv.giftrecord as stock from sp_shop.tblWareMonitorInOut w left outer join sp_shop.tblGiftInfo wf on wf.giftcode=w.giftcode 
left outer join sp_shop.tblWareHouse wv on wv.giftcode=w.giftcode where shopcode=@shopcode {1} and convert(datetime,left(convert(varchar(30),w.giftindate,120),10)) between @begin and @end group by w.giftcode,wf.giftname,wv.giftrecord,left(convert(varchar(30),w.giftindate,120),10)) as a order by giftcode", strGiftCode, strGiftCode_W);

			// The count is 3 parameters without a gift code and 4 with one, matching the clauses
			// added above.
			int cnt = string.IsNullOrEmpty(giftcode) ? 3 : 4;
			SqlCeParameter[] parameters = new SqlCeParameter[cnt];
			parameters[0] = new SqlCeParameter("@shopcode", shopcode);
			// Both bounds go through DateTime.Parse, which throws on null or badly formed input.
			parameters[1] = new SqlCeParameter("@begin", DateTime.Parse(startTime));
			parameters[2] = new SqlCeParameter("@end", DateTime.Parse(endTime));
			if (cnt == 4)
			{
				parameters[3] = new SqlCeParameter("@giftcode", giftcode);
			}

			SqlDB sqldb = new SqlDB();
			bOK = sqldb.ExecQuerySql(strSql, parameters, ref strNum, bXmlFormat, bWithSchema);
			OutParameter = strNum;
			return bOK;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetGiftOutAndIn(string shopcode, string startTime, string endTime, string giftcode)
		{
			bool bOK = false;
			string strNum = "";
			string strGiftCode = string.IsNullOrEmpty(giftcode) ? "" : " and tg.giftcode=@giftcode";
			string strGiftCode_W = string.IsNullOrEmpty(giftcode) ? "" : " and w.giftcode=@giftcode";
			// This is the same report as GetCrossTabInfo without the stock column. Its second half
			// has no tblWareHouse join and groups only by gift, name and day.
			string strSql = string.Format(@"select giftcode,giftname,convert(varchar(20),dateval,23) as dateval,
isnull(giftoutrecord,0) as giftoutrecord,
isnull(in_out,0) as in_out,
isnull(out_in,0) as out_in
from (select left(convert(varchar(30),g.giftindate,120),10) as dateval,
tg.giftcode,g.giftname,gf.giftrecord as giftoutrecord,sum(g.giftoutrecord-gf.giftrecord) as in_out,0 as out_in from sp_shop.tblWareHouse tg 
left outer join sp_shop.tblGiftOut g on g.giftcode=tg.giftcode 
left outer join sp_shop.tblGiftInfo gf on gf.giftcode=tg.giftcode where g.shopcode=@shopcode {0} and convert(datetime,
left(convert(varchar(30),g.giftindate,120),10)) between @begin and @end group by tg.giftcode,g.giftname,g.giftoutrecord,left(convert(varchar(30),g.giftindate,120),10) 
union 
select left(convert(varchar(30),w.giftindate,120),10) as dateval,w.giftcode,wf.giftname,0 as giftoutrecord,0 as in_out,sum(outwarehouse-coldrecord) as out_in
from sp_shop.tblWareMonitorInOut w left outer join sp_shop.tblGiftInfo wf on wf.giftcode=w.giftcode where shopcode=@shopcode {1} and convert(datetime,
left(convert(varchar(30),w.giftindate,120),10)) between @begin and @end group by w.giftcode,wf.giftname,left(convert(varchar(30),w.giftindate,120),10)) as a order by giftcode", strGiftCode, strGiftCode_W);
	
			int cnt = string.IsNullOrEmpty(giftcode) ? 3 : 4;
			SqlCeParameter[] parameters = new SqlCeParameter[cnt];
			parameters[0] = new SqlCeParameter("@shopcode", shopcode);
			parameters[1] = new SqlCeParameter("@begin", DateTime.Parse(startTime));
			parameters[2] = new SqlCeParameter("@end", DateTime.Parse(endTime));
			if (cnt == 4)
			{
				parameters[3] = new SqlCeParameter("@giftcode", giftcode);
			}

			SqlDB sqldb = new SqlDB();
			bOK = sqldb.ExecQuerySql(strSql, parameters, ref strNum, bXmlFormat, bWithSchema);
			OutParameter = strNum;
			return bOK;
		}
	}
}
