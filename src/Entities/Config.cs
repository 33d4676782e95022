/*
 * Plain data holders for settings. CameraEyePosition keeps an average distance and the left and
 * right eye centre coordinates as public fields. Config pairs a title with one value slot for each
 * of string, int, float and bool.
 */
namespace AlraTo.UMXClient.Entities
{
    /// <summary>
    /// Public fields with no checks, so any int, including negative values, is stored as given.
    /// </summary>
    public class CameraEyePosition 
    {
        public int AvgDistance;
        public int LeftCenterX;
        public int LeftCenterY;
        public int RightCenterX;
        public int RightCenterY;
    }
}

namespace AlraTo.UMXClient.Entities
{
    /// <summary>
    /// Nothing links the slots, so a reader must know from the title which one holds the value.
    /// Unset slots keep their defaults of null, 0, 0f and false.
    /// </summary>
    public class Config
    {
        string _title;
        string _valString;
        int _valInt;
        float _valFloat;
        bool _valBool;


        public string title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
            }
        }

        public string valString
        {
            get
            {
                return _valString;
            }

            set
            {
                _valString = value;
            }
        }

        public int valInt
        {
            get
            {
                return _valInt;
            }

            set
            {
                _valInt = value;
            }
        }

        public float valFloat
        {
            get
            {
                return _valFloat;
            }

            set
            {
                _valFloat = value;
            }
        }

        public bool valBool
        {
            get
            {
                return _valBool;
            }

            set
            {
                _valBool = value;
            }
        }
    }
}
