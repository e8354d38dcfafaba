/*
 * License and trial bookkeeping is kept in a small text file holding two colon-joined parts, each
 * passed through SD_CharAddEnCode when written and SD_CharAddDeCode when read. The first part is a
 * status of "[True]" or "[False]", and the second is a license code for "[True]" or a trial start
 * date for "[False]". SaveCodeToFile writes the file, while TheDayExpire, GetContent, IsValidation
 * and IsTrial read it, each first creating an empty file if none exists. GetStandardCode and
 * GetEnterpriseCode build codes from the normalized module name, and the standard one is prefixed
 * with web.config's machineKey validationKey.
 */
using System;
using SD.Library;
using System.IO;
using System.Xml;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Modules;

namespace CalneDor.AnythingSlider
{
	/// <summary>
	/// Validation 的摘要描述。
	/// </summary>
	public class Validation
	{
		public Validation()
		{
		}

		/// <summary>
		/// 標準版授權碼
		/// </summary>
		/// <param name="ModuleName"></param>
		/// <returns></returns>
		public string GetStandardCode(string ModuleName)
		{
			string key=GetDNNMachineKey();
			string code=key+ConvertModuleNameToCode(ModuleName);
			return code;
		}
		
		/// <summary>
		/// 企業版授權碼
		/// </summary>
		/// <param name="ModuleName"></param>
		/// <returns></returns>
		public string GetEnterpriseCode(string ModuleName)
		{
			return ConvertModuleNameToCode(ModuleName);
		}
		/// <summary>
		/// 取得 Web.Config 中的金鑰值
		/// </summary>
		/// <returns></returns>
		private string GetDNNMachineKey()
		{
			XmlDocument oXD = new XmlDocument();
			oXD.XmlResolver = null;
			// Reads web.config from the application's physical root through the current HTTP
			// request, so this only works inside a request.
			string strWebConfigPath = System.Web.HttpContext.Current.Request.PhysicalApplicationPath + @"\web.config";
			string nodeName = "/configuration/system.web/machineKey";
			oXD.Load(strWebConfigPath);

			XmlNode nodeKeyValue = oXD.SelectSingleNode(nodeName);
			string code=nodeKeyValue.Attributes["validationKey"].Value.ToString();
		
			return code;
		}

		/// <summary>
		/// 取得 模組名稱 代碼
		/// </summary>
		/// <param name="ModuleName"></param>
		/// <returns></returns>
		private string ConvertModuleNameToCode(string ModuleName)
		{
			// Upper-cases, trims, and strips spaces, ~, -, _ and .: for example, "Anything
			// Slider-v1.0" becomes "ANYTHINGSLIDERV10".
			ModuleName=ModuleName.ToUpper().Trim();
			ModuleName=ModuleName.Replace(" ","");
			ModuleName=ModuleName.Replace("~","");
			ModuleName=ModuleName.Replace("-","");
			ModuleName=ModuleName.Replace("_","");
			ModuleName=ModuleName.Replace(".","");
			
			return ModuleName;
		}

		/// <summary>
		/// 測試期間時間
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public int TheDayExpire(string path)
		{
			if (!File.Exists(path))
					File.Create(path).Close();

			StreamReader Reader = new StreamReader(path);
			string result=Reader.ReadToEnd().ToString().Trim();

			Reader.Close();
			Reader.Dispose();

			// A result of -1 means no record or an expired trial, -2 means the status is not
			// "[False]", and any other value is the number of days left.
			if(result=="")
			{
				return -1;
			}
			else
			{
				string[] resultArray;
				string isValidation;
				string TheDay;

				resultArray=result.Split(":".ToCharArray());
				isValidation=SD_Encryption.SD_CharAddDeCode(resultArray[0]);
				TheDay=SD_Encryption.SD_CharAddDeCode(resultArray[1]);
				if(isValidation.Equals("[False]"))
				{
					// The trial counts as running for 31 days, but remaining days are measured to
					// day 30. A trial started 10 days ago gives 20, while one started 30.5 days
					// ago still passes this check and gives 0, because TimeSpan.Days truncates.
					if(System.Convert.ToDateTime(TheDay).AddDays(31)>DateTime.Now)
					{
						TimeSpan ts=System.Convert.ToDateTime(TheDay).AddDays(30)-DateTime.Now;
						int theday=ts.Days;
						return theday;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -2;
				}
			}
		}

		/// <summary>
		/// 取得授權碼
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public string GetContent(string path)
		{
			if (!File.Exists(path))
				File.Create(path).Close();

			StreamReader Reader = new StreamReader(path);
			string result=Reader.ReadToEnd().ToString().Trim();

			Reader.Close();
			Reader.Dispose();

			if(result=="")
			{
				return "";
			}
			else
			{
				// Returns the decoded second part whatever the status, so it is either a license
				// code or a trial start date.
				string[] resultArray=result.Split(":".ToCharArray());
				string content=SD_Encryption.SD_CharAddDeCode(resultArray[1]);
				return content;
			}
		}

		/// <summary>
		/// 將授權碼儲存於檔案
		/// </summary>
		/// <param name="SaveString"></param>
		/// <param name="IsValidationDim"></param>
		/// <param name="ModuleName"></param>
		/// <param name="path"></param>
		public void SaveCodeToFile(string SaveString,bool IsValidationDim,string ModuleName,string path)
		{
			if (!File.Exists(path))
				File.Create(path).Close();

			StreamReader Reader = new StreamReader(path);
			string result=Reader.ReadToEnd().ToString().Trim();

			Reader.Close();
			Reader.Dispose();

			// Existing content is replaced only when a license code is being saved, and a trial
			// record is written only into an empty file, so saving a trial again keeps the first
			// start date.
			if(result.Trim()=="" || IsValidationDim)
			{
				string value="";
				
				//狀態:True 正式版(已驗證);False 測試版(記錄開始日期)
				if (IsValidationDim)
				{
					// A code that fails SD_Encryption.Validate leaves the file untouched.
					if(SD.Library.SD_Encryption.Validate(SaveString,ModuleName))
					{
						value=SD_Encryption.SD_CharAddEnCode("[True]")+":"+ SD_Encryption.SD_CharAddEnCode(SaveString);
						// FileMode.Create truncates the file, so the licensed record fully
						// replaces an earlier trial record.
						FileStream objFCreat=new FileStream(path,FileMode.Create);
						StreamWriter objSWrite=new StreamWriter(objFCreat); 
				
						objSWrite.Write(value);
						objSWrite.Close();
						objSWrite.Dispose();
					}

				}
				else
				{
					value=SD_Encryption.SD_CharAddEnCode("[False]")+":"+ SD_Encryption.SD_CharAddEnCode(SaveString);
					FileStream objFCreat=new FileStream(path,FileMode.OpenOrCreate);
					StreamWriter objSWrite=new StreamWriter(objFCreat); 
				
					objSWrite.Write(value);
					objSWrite.Close();
					objSWrite.Dispose();
				}
			}
		}

		/// <summary>
		/// 是否已授權(只判斷是否已輸入授權碼)
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool IsValidation(string ModuleName,string path)
		{
			if (!File.Exists(path))
				File.Create(path).Close();
				
			StreamReader Reader = new StreamReader(path);
			string result=Reader.ReadToEnd().ToString().Trim();

			Reader.Close();
			Reader.Dispose();
	
			if(result=="")
			{
				return false;
			}
			else
			{
				string[] resultArray=result.Split(":".ToCharArray());
				string isValidation=SD_Encryption.SD_CharAddDeCode(resultArray[0]);
				string content=SD_Encryption.SD_CharAddDeCode(resultArray[1]);
									
				// True for a licensed record whose code still validates for ModuleName, or for a
				// trial record within 31 days of its start date.
				if((isValidation.Equals("[True]") && SD.Library.SD_Encryption.Validate(content,ModuleName)) || 
					(isValidation.Equals("[False]") && System.Convert.ToDateTime(content).AddDays(31)>DateTime.Now) )
				{
					return true;
				}

			}
			return false;
		}

		public bool IsTrial(string path)
		{
			if (!File.Exists(path))
				File.Create(path).Close();
				
			StreamReader Reader = new StreamReader(path);
			string result=Reader.ReadToEnd().ToString().Trim();

			Reader.Close();
			Reader.Dispose();
	
			if(result=="")
			{
				return false;
			}
			else
			{
				string[] resultArray=result.Split(":".ToCharArray());
				string isValidation=SD_Encryption.SD_CharAddDeCode(resultArray[0]);
				string content=SD_Encryption.SD_CharAddDeCode(resultArray[1]);
									
				// Only trial records count here, so a licensed record returns false.
				if(isValidation.Equals("[False]")) 
				{
					if(System.Convert.ToDateTime(content).AddDays(31)>DateTime.Now)
					{
						return true;
					}
				}

			}
			return false;
		}
	}
}
