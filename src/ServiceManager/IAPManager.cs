/*
 * Holds a purchase manager whose purchase, restore and init methods do nothing yet, and a static
 * helper that keeps in-progress receipts in persistent prefs. Each receipt is tagged with a number
 * from a stored counter, appended to the list and saved as JSON, then later removed by that
 * number. Every access reads the whole list from storage and writes the whole list back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ServiceManager
{
    public class IAPManager : Singleton<IAPManager>
    {
        bool isOnPurchasing;
        public void Init()
        {
         

        }

        void Awake()
        {
            if (FindObjectsOfType (typeof(IAPManager)).Length > 1) {
                Destroy (this.gameObject);
            }


        }

        void Start()
        {
          
        }
        private void OnPurchasedComple(string purchaseId,string receipt,string localPrice="",string purchaseType="",string localizedDescription="")
        {
            Debug.Log ("OnPurchasedComple-purchaseId:"+purchaseId+"-receipt:"+receipt);

        
        }
        public void Purchase(string purchaseId)
        {


        }
        public void Restore()
        {
           
        }

    }
    public static class IAPUtil
    {
        private const string KEY_SEQ_NO = "seq_no";
        private const string KEY_IAP_PROCESSING_DATA = "iap_processing_data";
        private static System.Object obj_lock = new System.Object ();
        /// <summary>
        /// Each read decodes a fresh list, so changes persist only when the list is assigned back.
        /// Empty or undecodable data gives an empty list, and assigning null is ignored.
        /// </summary>
        public static ArrayList IAPProcessingReceipt
        {
            get
            {
                var json = ExtendedPlayerPrefs.GetString(KEY_IAP_PROCESSING_DATA, string.Empty);
                ArrayList get_arr = null;

                if (json.Equals(string.Empty))
                {
                    get_arr = new ArrayList();
                    return get_arr;
                }
                else
                {
                    bool success = false;
                    get_arr = (ArrayList)JSON.JsonDecode(json, ref success);

                    if (!success || get_arr == null)
                    {
                        get_arr = new ArrayList();
                    }
                    return get_arr;
                }
            }
            set
            {
                if (value == null)
                    return;
                var json = JSON.JsonEncode(value);
                ExtendedPlayerPrefs.SetString(KEY_IAP_PROCESSING_DATA, json);
            }
        }
        private static int SeqNoGenerator()
        {
            lock(obj_lock)
            {
                // This local shadows the class constant, so the counter is stored under its own
                // key, apart from the field name written into each receipt.
                var KEY_SEQ_NO = "key_seq_no";
                //Generate the seq_no;
                var seqno = ExtendedPlayerPrefs.GetInt(KEY_SEQ_NO, 0);
                var new_seqno = seqno + 1;
                ExtendedPlayerPrefs.SetInt(KEY_SEQ_NO, new_seqno);
                return new_seqno;
            }
        }
		/// <summary>
		/// Example: with the counter at 4, the receipt gets seq_no 5 and 5 is returned.
		/// Hashtable.Add throws if the table already holds that key.
		/// </summary>
		public static int AddProcessReceipt(Hashtable data)
		{

			var seq_no = SeqNoGenerator();

			data.Add(KEY_SEQ_NO, seq_no);
		
			var arr = IAPProcessingReceipt;
			arr.Add(data);
			IAPProcessingReceipt = arr;

			return seq_no;
		}
		public static bool RemoveProcessReceiptBySeqNo(int seqNo)
		{
			var arr = IAPProcessingReceipt;
			// Scans from the end and removes only the first match it finds. Entries without a
			// sequence number are skipped, and a false result means nothing was saved.
			for(int i=arr.Count-1;i>=0;i--)
			{
				Hashtable data = (Hashtable)arr[i];
				if(data.ContainsKey (KEY_SEQ_NO))
				{
					int seq_no = (int)data[KEY_SEQ_NO];
					if(seq_no == seqNo)
					{
						arr.RemoveAt(i);
						IAPProcessingReceipt = arr; //save it back to Player Prefs
						return true;
					}
				}
			}
			return false;
		}
        public static class Products
        {
            public const string Coins_1 = "com.brimenex.cardiff.coins_1";
            public const string Coins_2 = "com.brimenex.cardiff.coins_2";
        }
    }
}
