using System;
using System.Data;
using DotNetNuke.Framework;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Framework.Providers;


namespace CalneDor.AnythingSlider
{
	/// <summary>
	/// Base class for provider data access operations
	/// </summary>
	public abstract class DataProvider
	{
		#region Private Shared Members

		private static DataProvider objProvider;

		#endregion

		#region Constructors

		static DataProvider()
		{
			// Runs once per application domain, so every request shares one provider object.
			// Implementations must not keep per-request state.
			CreateProvider();
		}

		private static void CreateProvider()
		{
			// DNN builds the concrete class from the "data" provider configured for this
			// namespace, which here yields SqlDataProvider.
			objProvider = ((DataProvider)(Reflection.CreateObject("data", "CalneDor.AnythingSlider", "")));
		}

		#endregion

		#region Shared/Static Methods


		// return the provider
		/// <summary>
		/// Returns the data provider.
		/// </summary>
		/// <returns>Data Provide</returns>
		public static DataProvider Instance()
		{
			return objProvider;
		}

		#endregion

	    #region Abstract Methods

		/// <summary>
		/// Add Item.
		/// </summary>
		/// <param name="ModuleId">DNN: Module ID</param>
		/// <param name="Title">Item Title</param>
		/// <param name="TextHtml">Item Content</param>
		/// <param name="Order">Item Order</param>
		public abstract void AddItem(int ModuleId, string Title, string TextHtml, Int32 Order);

		/// <summary>
		/// Delete Item
		/// </summary>
		/// <param name="ItemId"></param>
		public abstract void DeleteItem(int ItemId);

		/// <summary>
		/// Get Item
		/// </summary>
		/// <param name="ItemId">Item ID</param>
		/// <returns></returns>
		public abstract IDataReader GetItem(int ItemId,int ModuleId) ;

		/// <summary>
		/// Get Item List, Have Same DNN: Module ID.
		/// </summary>
		/// <param name="ModuleId">DNN: Module ID</param>
		/// <returns></returns>
		public abstract IDataReader GetItems(int ModuleId) ;

		/// <summary>
		/// Update Item
		/// </summary>
		/// <param name="ItemId">Item ID</param>
		/// <param name="ModuleId">DNN: Module ID</param>
		/// <param name="Title">Item Title</param>
		/// <param name="TextHtml">Item Content</param>
		/// <param name="Order">Item Order</param>
		public abstract void UpdateItem(int ItemId, int ModuleId, string Title, string TextHtml, Int32 Order); 
		#endregion		
	}
}
