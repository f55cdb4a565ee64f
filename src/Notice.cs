/*
 * Downloads the notice list and single notice details into static fields that the UI reads. Both
 * methods register themselves as the retry action and show the connecting view first. They hide
 * the view and call successAction only after the reply parses. A request failure or any parse
 * exception shows the server error view instead, and successAction is not called.
 */
using System.Collections.Generic;
using System;
using static com.dornetro.unityLibraries.L2;

public class Notice
{
	public static int newestNoticeId = 0;
	public static NoticeDataBase[] noticeList = null;
	public static NoticeDataBase noticeDetail = null;

	public static void DownLoadNoticeList(int listCount, Action successAction)
	{
		GlobalLayoutController.serverErrorRetryAction = () => {DownLoadNoticeList( listCount, successAction );};
		GlobalLayoutController.ViewConnecting();

		//APIRequest
		LGS.APIRequestSimpleText ("app_api/notice/notice_list.php", "{\"list_count\":\"" + listCount + "\"}", "aadf", "ska9", "10us", "66hh", 2, 2f, 
			s => {
				try
				{
					var jsonDic = (MiniJSON.Json.Deserialize (s) as Dictionary<string,object>);

					var castNoticeList = new List<NoticeDataBase>();
					// The reply is a JSON object whose values are notice objects, and its keys are
					// ignored. The id and time fields arrive as strings and are parsed to int, so
					// a missing field or non-numeric text throws into the catch.
					foreach (var pair in jsonDic)
					{
					var noticeDic = (pair.Value as Dictionary<string,object>);
						var noticeData = new NoticeDataBase();
						noticeData.id = int.Parse( (string)noticeDic["id"] );
						noticeData.category = (string)noticeDic["category"];
						noticeData.title = (string)noticeDic["title"];
						noticeData.time = int.Parse( (string)noticeDic["time"] );

						castNoticeList.Add( noticeData );
					}
					// noticeList is assigned only after every entry parses, so one bad entry
					// leaves the previous list in place.
					noticeList = castNoticeList.ToArray();
				}
				catch (Exception)
				{
					GlobalLayoutController.ViewServerError ();
					return;
				}

				GlobalLayoutController.HideConnecting();
				successAction ();
			},
			() => {
				GlobalLayoutController.ViewServerError ();
			}
		);
	}

	public static void DownLoadNoticeDetail(int detailId, Action successAction)
	{
		GlobalLayoutController.serverErrorRetryAction = () => { DownLoadNoticeDetail( detailId, successAction ); };
		GlobalLayoutController.ViewConnecting ();

		//APIRequest
		LGS.APIRequestStringDictionary("app_api/notice/notice_detail.php", "{\"noticeId\":\"" + detailId + "\"}", "aryk", "xft8", "25ym", "5xhk",2, 2f,
			s => {
			try
			{

				// noticeDetail is replaced before its fields are read, so a missing key leaves a
				// partly filled object there.
				noticeDetail = new Notice.NoticeDataBase ();
					noticeDetail.id = int.Parse(s["id"]);
					noticeDetail.category = s["category"];
					noticeDetail.title = s["title"];
					noticeDetail.body = s["body"];
					noticeDetail.time = int.Parse(s["time"]);
					
				} 
			catch (Exception)
				{
					GlobalLayoutController.ViewServerError ();
					return;
				}
				GlobalLayoutController.HideConnecting();
				successAction ();
			},
			() => {
				GlobalLayoutController.ViewServerError ();
			}
		);
	}

	/// <summary>
	/// body is filled only by DownLoadNoticeDetail; list entries leave it null.
	/// </summary>
	public class NoticeDataBase
	{
		public int id;
		public string category ;
		public string title ;
		public string body;
		public int time;
	}
}
