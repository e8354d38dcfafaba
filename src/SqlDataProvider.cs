/*
 * SQL Server implementation of DataProvider. The constructor reads the default "data" provider's
 * settings, and every data method builds a stored procedure name from owner, object qualifier and
 * module prefix, then runs it through SqlHelper with positional parameter values. Reads return
 * open IDataReader objects that the controller passes to CBO, and writes return nothing.
 */
using System;
using Microsoft.ApplicationBlocks.Data;
using DotNetNuke.Framework.Providers;
using DotNetNuke.Common.Utilities;
using System.Data;

namespace CalneDor.AnythingSlider
{
	/// <summary>
	/// Data access class for SQL Server
	/// </summary>
	public class SqlDataProvider : DataProvider
	{
		#region Private Members

		private const string ProviderType = "data";
		/// <summary>
		/// Prefix placed between the object qualifier and the operation name, so every stored
		/// procedure of this module shares it.
		/// </summary>
		private const string ModuleQualifier = "CalneDor_AnythingSlider_";
		private string _connectionString;
		private string _providerPath;
		private string _objectQualifier;
		private string _databaseOwner;
		private ProviderConfiguration _providerConfiguration = ProviderConfiguration.GetProviderConfiguration(ProviderType);

		#endregion

		#region Constructors


		public SqlDataProvider()
		{
			// Read the configuration specific information for this provider
			Provider objProvider = ((Provider)(_providerConfiguration.Providers[_providerConfiguration.DefaultProvider]));

			// Read the attributes for this provider

			//Get Connection string from web.config
			_connectionString = Config.GetConnectionString();

			// A connection string from Config.GetConnectionString wins, and the provider's
			// connectionString attribute is used only when that comes back empty.
			if (_connectionString.Length == 0)
			{
				_connectionString = objProvider.Attributes["connectionString"];
			}

			
			_providerPath = objProvider.Attributes["providerPath"];
			_objectQualifier = objProvider.Attributes["objectQualifier"];

			// Normalizes the qualifier so names concatenate cleanly: "dnn" becomes "dnn_", while
			// "dnn_" and an empty value stay as they are.
			if (_objectQualifier != "" & _objectQualifier.EndsWith("_") == false)
			{
				_objectQualifier += "_";
			}

			_databaseOwner = objProvider.Attributes["databaseOwner"];

			// Same rule for the owner with a trailing dot: "dbo" becomes "dbo.", and an empty
			// owner adds nothing to the name.
			if (_databaseOwner != "" & _databaseOwner.EndsWith(".") == false)
			{
				_databaseOwner += ".";
			}

		}

		#endregion

		#region Properties

		public string ConnectionString
		{
			get
			{
				return _connectionString;
			}
		}

		public string ProviderPath
		{
			get
			{
				return _providerPath;
			}
		}

		public string ObjectQualifier
		{
			get
			{
				return _objectQualifier;
			}
		}

		public string DatabaseOwner
		{
			get
			{
				return _databaseOwner;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Example: owner "dbo" and qualifier "dnn" give "dbo.dnn_CalneDor_AnythingSlider_AddItem".
		/// The stored procedures must be named to match.
		/// </summary>
		private string GetFullyQualifiedName(string name)
		{
			return DatabaseOwner + ObjectQualifier + ModuleQualifier + name;
		}

		private object GetNull(object Field)
		{
			return Null.GetNull(Field, DBNull.Value);
		}

		#endregion

		#region Public Methods

		public override void AddItem(int ModuleId, string Title, string TextHtml, int Order) 
		{
			// SqlHelper assigns these values to the stored procedure's parameters by position, so
			// the array order must match the procedure's parameter order.
			SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName("AddItem"), new object[]{ModuleId,Title,TextHtml,Order});
		}
		
		public override void DeleteItem(int ItemId) 
		{
			SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName("DeleteItem"), new object[]{ItemId});
		}

		public override IDataReader GetItem(int ItemId, int ModuleId) 
		{
			return SqlHelper.ExecuteReader(ConnectionString, GetFullyQualifiedName("GetItem"), new object[]{ItemId,ModuleId});
		}
		
		public override IDataReader GetItems(int ModuleId) 
		{
			return SqlHelper.ExecuteReader(ConnectionString, GetFullyQualifiedName("GetItems"), new object[]{ModuleId});
		}
		
		public override void UpdateItem(int ItemId, int ModuleId, string Title, string TextHtml, int Order) 
		{
			SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName("UpdateItem"), new object[]{ItemId,ModuleId,Title,TextHtml,Order});
		}
		

		#endregion
	}
}
