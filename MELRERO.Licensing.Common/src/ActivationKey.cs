/*
 * Base for activation key types: holds a key string that is set once in the constructor and
 * returned by both Key and ToString.
 */
namespace MELRERO.Licensing.Common
{
    public abstract class ActivationKey
    {
        readonly string _key;

        protected ActivationKey(string activationKey)
        {
            Core.Argument.NotNullOrEmpty(activationKey, nameof(activationKey));

            _key = activationKey;
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }

        public override string ToString()
        {
            return _key;
        }
    }
}
