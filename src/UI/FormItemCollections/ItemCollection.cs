using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Base for the typed item collections of one form; item lookups by uid go through a cache
    /// shared by all instances and keyed by the form's UniqueID.
    /// </summary>
    public class ItemCollection
    {
        /// <summary>
        /// Static so every collection on the same form shares one item cache; every access is under
        /// a lock on this dictionary.
        /// </summary>
        private static readonly Dictionary<string, CacheObject> CacheObjects = new Dictionary<string, CacheObject>();
        protected readonly B1Form InnerB1Form;

        public ItemCollection(B1Form innerB1Form)
        {
            InnerB1Form = innerB1Form;
        }

        public B1Item this[string itemUid]
        {
            get { return new B1Item(GetItem(itemUid), InnerB1Form); }
        }

        public B1Item this[int index]
        {
            get { return new B1Item(GetItem(index), InnerB1Form); }
        }

        protected Item CreateItem(string itemUid, BoFormItemTypes boFormItemType)
        {
          return CreateItem(itemUid, boFormItemType, null);
        }

      /// <summary>
      /// A panelevel of null or -1 leaves the item on the default pane range; any other value pins
      /// both FromPane and ToPane to that single pane.
      /// </summary>
      protected Item CreateItem(string itemUid, BoFormItemTypes boFormItemType, int? panelevel)
      {
        // Uids longer than 10 characters are rejected before the host is asked to add the item.
        if (itemUid.Length > 10)
        {
          throw new UidToLongException(itemUid, 10, this);
        }

        var addedItem = InnerB1Form.InnerFormItems.Add(itemUid, boFormItemType);

        // Applied to every created item before pane and size settings, so callers' later Width and
        // Height assignments override it.
        FontSizeFixer.SetDefaultFontSize10Dimensions(addedItem);

        if (panelevel != null &&
            panelevel != -1)
        {
          addedItem.FromPane = panelevel.Value;
          addedItem.ToPane = panelevel.Value;
        }

        return addedItem;
      }
    protected Item GetItem(string itemUid)
    {
      return GetItem(itemUid, true);
    }

    /// <summary>
    /// With throwOnError false a missing item yields null instead of an ItemException.
    /// </summary>
    protected Item GetItem(string itemUid, bool throwOnError)
    {
      lock (CacheObjects)
      {
        // One cache entry per form; two collections on the same form see the same cached items.
        var cacheKey = InnerB1Form.UniqueID;

        // Remove all invalid Expired caches, if they are not us. So we clean the cache up at lease once every 5 minutes
        foreach (var expiredCache in CacheObjects.Where(x => x.Value.ExpireDateTime < DateTime.Now).Select(x => x.Key).ToList())
        {
          // If it is us, then just refresh the expire time and start over
          if (cacheKey == expiredCache)
          {
            // The current form's entry is kept and given another 5 minutes rather than dropped, so
            // its cached items survive.
            CacheObjects[cacheKey].ExpireDateTime = DateTime.Now.AddMinutes(5);
            continue;
          }

          // Othwerwise remove the cache object (the other form might still be open, but we really don't care)
          CacheObjects.Remove(expiredCache);
        }

        if (!CacheObjects.ContainsKey(cacheKey))
        {
          CacheObjects.Add(cacheKey, new CacheObject());
        }

        var cacheObject = CacheObjects[cacheKey];

        // A cached Item is returned without checking that it still exists on the form.
        if (cacheObject.ItemCache.ContainsKey(itemUid))
        {
          return cacheObject.ItemCache[itemUid];
        }

        try
        {
          try
          {
            // The lookup is tried three times with 10 ms pauses; only the third failure reaches
            // the outer handler, and a found item is cached under its uid.
            var item = InnerB1Form.InnerFormItems.Item(itemUid);
            cacheObject.ItemCache.Add(itemUid, item);
            return item;
          }
          catch
          {
            try
            {
              Thread.Sleep(10);
              var item = InnerB1Form.InnerFormItems.Item(itemUid);
              cacheObject.ItemCache.Add(itemUid, item);
              return item;
            }
            catch
            {
              Thread.Sleep(10);
              var item = InnerB1Form.InnerFormItems.Item(itemUid);
              cacheObject.ItemCache.Add(itemUid, item);
              return item;
            }

          }
        }
        catch (Exception ex)
        {
          if (!throwOnError)
          {
            return null;
          }

          throw new ItemException(itemUid, InnerB1Form, ex);
        }
        }
    }

    /// <summary>
    /// This should typically not be used, as it will throw an error when the item is not found - instead the exception is supressed.
    /// It should however be used to verify that an item has not been created yet, or if one of two items exists
    /// </summary>
    /// <param name="itemUid"></param>
    /// <returns></returns>
    public bool ExistItem(string itemUid)
    {
      return GetItem(itemUid, false) != null;
    }

        /// <summary>
        /// Same three-attempt retry as the uid lookup, but index lookups are never cached and
        /// always throw on failure.
        /// </summary>
        protected Item GetItem(int index)
        {
          try
          {
            try
            {
              return InnerB1Form.InnerFormItems.Item(index);
            }
            catch
            {
              try
              {
                Thread.Sleep(10);
                return InnerB1Form.InnerFormItems.Item(index);
              }
              catch
              {
                Thread.Sleep(10);
                return InnerB1Form.InnerFormItems.Item(index);
              }
            }
          }
          catch (Exception ex)
          {
            throw new ItemException(index, InnerB1Form, ex);
          }
        }

        public int Count
        {
            get { return InnerB1Form.InnerFormItems.Count; }
        }

        /// <summary>
        /// Per-form cache entry; ExpireDateTime starts 5 minutes ahead and is only pushed forward
        /// when found expired.
        /// </summary>
        private class CacheObject
        {
            public CacheObject()
            {
                ExpireDateTime = DateTime.Now.AddMinutes(5);
                ItemCache = new Dictionary<string, Item>();
            }

            public DateTime ExpireDateTime { get; set; }

            public Dictionary<string, Item> ItemCache { get; }
        }
    }
}
