/*
 * Holds one column's saved layout: display position, auto-size flag, name, visibility and width.
 * It must stay [Serializable] because GridSettings lists these and the user settings store them
 * with binary serialization.
 */
using System;


namespace SYVIRIO.Views
{
    [Serializable()]
    public sealed class ColumnSettings
    {
        int _displayIndex;
        bool _isAutoSize;
        string _name;
        bool _visible;
        double _width;

        public int DisplayIndex
        {
            get { return _displayIndex; }
            set { _displayIndex = value; }
        }

        public bool IsAutoSize
        {
            get { return _isAutoSize; }
            set { _isAutoSize = value; }
        }
        
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        
        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }
    }
}
