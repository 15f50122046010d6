using System;
using System.Collections;
using System.Linq;

namespace TELRELIN.Data
{
	//단일 레코드에 대한 일반적인 정보를 저장하는 컨테이너 클래스
	public class DatabaseParam
	{
		public DatabaseParam ()
		{
		}
		//레코드에 대한 기본키
		public string IdName{ get; set; }
		//레코드에 대한 데이터
		public System.Object Data{ get; set; }
	}

	/* Xml파일 하나당 하나의 클래스를 가집니다.
	 * 각 XmlData객체들은 이 클래스에 등록하여 
	 * Database.SetObject 메서드로 저장되며
	 * Database.FindById로 찾을 수 있습니다.
	 * 
	 */
	public class DatabaseTab
	{
		public const string itemTab="IE";
		public const string zoneTab="MM";
		public const string primeTab="PM";
		public const string equipTab="EQ";
		public const string skillTab="SK";
		public const string stringTab="ST";
		public const string dummyNameTab="DNM";
		public const string battleMotionTab="BM";
		public const string zoneNameTab="ZM";
		public const string enemyinfoTab="EN";
		public const string soundTab="SD";
		public const string symbolInfoTab="SY";
	}
	
	//Database개체는 모든 XmlData개체를 가집니다.
	public class Database : ArrayList
	{
		public Database ()
		{
		}

		/* 아래와 같이 Xml 객체를 등록합니다.

		    DatabaseParam dp = new DatabaseParam();
		    dp.IdName = 아이디;
			dp.Data = 각 xml 객체;
			
		    Add(dp);
		 */
		public bool SetObject(string idname, System.Object obj)
		{
		    if (obj == null)
		    {
		        return false;
		    }
			if(idname==null)
			{
		        return false;
			}
		    DatabaseParam dp = new DatabaseParam();
		    dp.IdName = idname;
		    dp.Data = obj;
			
		    Add(dp);
		    return true;
		}

		/* 아래와 같이 id로 각 Xml개체를 찾을 수 있습니다.
		    (반환형이 object이므로 강제 형변환을 해야 합니다.)
			
			string Id = "아이디명";
			XmlData data = (XmlData)db.FindById(Id);
		 */
		public object FindById(string idname)
		{
			return
					(from DatabaseParam dp in this.Cast<DatabaseParam>()
					where dp.IdName == idname
					select dp.Data).FirstOrDefault();
		}
	}
}
