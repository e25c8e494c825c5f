namespace SYVIRIO.UserControls.MS.Common
{
    /// <summary>
    /// A control hosted by a dialog: a name and an id. The stand-in dialog reads the controls when
    /// it is shown, so a property change needs no further work.
    /// </summary>
    public abstract class DialogControl
    {
        private static int _nextId = 9;

        protected DialogControl()
        {
            Id = _nextId++;
        }

        protected DialogControl(string name) : this()
        {
            Name = name;
        }

        public string Name { get; set; }

        public int Id { get; protected set; }

        protected void CheckPropertyChangeAllowed(string propertyName)
        {
        }

        protected void ApplyPropertyChange(string propertyName)
        {
        }
    }
}
