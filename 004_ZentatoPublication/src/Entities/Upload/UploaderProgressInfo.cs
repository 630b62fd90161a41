/*
 * Carries the state of an upload for progress reports: item counters, the current file's name,
 * size and MD5, whether it was uploaded, and the current step, plus text forms for display.
 */
using Zentato.Publication.Enums;
using System;

namespace Zentato.Publication.Entities.Upload
{
    public class UploaderProgressInfo
    {
        private int _totalItems;
        private int _currentItem;
        private string _description;
        private long _size;
        /// <summary>
        /// Copied from the current item's MD5 at each report.
        /// </summary>
        private string _md5;
        private bool _updaloaded;

        public int TotalItems
        {
            get { return _totalItems; }
            set { _totalItems = value; }
        }

        public int CurrentItem
        {
            get { return _currentItem; }
            set { _currentItem = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string MD5
        {
            get { return _md5; }
            set { _md5 = value; }
        }

        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public bool Uploaded
        {
            get { return _updaloaded; }
            set { _updaloaded = value; }
        }

        public string ItensDescription
        {
            get
            {
                // Always shows the counter pair; for example, item 7 of 20 gives "7/20", even
                // "0/0".
                return _currentItem.ToString() + "/" + _totalItems.ToString();
            }
        }

        public string SizeDescription
        {
            get
            {
                // Sizes below 1024 bytes, including zero, show as "1 KB". Larger sizes use integer
                // division, so 3071 bytes gives "2 KB".
                if (Size < 1024)
                {
                    return "1 KB";
                }

                return (Size / 1024).ToString() + " KB";
            }
        }

        public eUploadSteps Action { get; set; }
    }
}
