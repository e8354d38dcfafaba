/*
 * Thin pass-through between the module's pages and the data provider: each method calls the single
 * DataProvider.Instance() object, write methods unpack an AnythingSliderInfo into positional
 * arguments, and read methods hand the returned IDataReader to CBO, which maps its columns onto
 * AnythingSliderInfo properties.
 */
using System.Collections.Generic;
using DotNetNuke;
using DotNetNuke.Common.Utilities;

namespace CalneDor.AnythingSlider
{
	public class AnythingSliderController
	{

		#region Public Methods

        public void AddItem(AnythingSliderInfo objAnythingSlider)
        {
            // ItemId is not sent, so any value the object carries is ignored when inserting.
            DataProvider.Instance().AddItem(objAnythingSlider.ModuleId, objAnythingSlider.Title, objAnythingSlider.TextHtml, objAnythingSlider.Order);
        }
		
		public void DeleteItem(int ItemId) 
		{
			DataProvider.Instance().DeleteItem(ItemId);
		}

        public AnythingSliderInfo GetItem(int ItemId, int ModuleId)
        {
			return CBO.FillObject<AnythingSliderInfo>(DataProvider.Instance().GetItem(ItemId,ModuleId));
		}
		
		public List<AnythingSliderInfo> GetItems(int ModuleId)
        {
			return CBO.FillCollection<AnythingSliderInfo>(DataProvider.Instance().GetItems(ModuleId));
		}

        public void UpdateItem(AnythingSliderInfo objAnythingSlider)
        {
            DataProvider.Instance().UpdateItem(objAnythingSlider.ItemId, objAnythingSlider.ModuleId, objAnythingSlider.Title, objAnythingSlider.TextHtml, objAnythingSlider.Order);
        }

		#endregion
	}

}
