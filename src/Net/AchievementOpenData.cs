/*
 * Serializable record for one achievement-open entry, holding ids, schedule strings, scene, url,
 * sort order and a date range; the constructor resets every field to zero, empty or default.
 */
using System;

namespace Net
{
    [Serializable]
    public class AchievementOpenData
    {
        public uint     achievement_open_id;
        public int		achievement_id;
		public string	weeks;
		public string	hours;
		public string	scene;
		public string	url;
		public uint		sort_no;
		public DateTime op_date;
		public DateTime ed_date;
        public AchievementOpenData()
        {
            Initialize();
        }

        /// <summary>
        /// Also callable later to reuse an instance; strings become empty rather than null.
        /// </summary>
        public void Initialize()
        {
			achievement_open_id		= 0;
			achievement_id			= 0;
			weeks					= string.Empty;
			hours					= string.Empty;
			scene					= string.Empty;
			url						= string.Empty;
			sort_no					= 0;
            // default(DateTime) equals DateTime.MinValue, so an unset date reads as year 1.
            op_date                 = default(DateTime);
            ed_date                 = default(DateTime);
        }
    }
}
