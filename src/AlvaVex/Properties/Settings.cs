/*
 * The program's user settings, saved by the LocalFileSettingsProvider in the user's config file.
 * Tile colours are stored per category under "<Kategorie>Color"; since categories are the user's
 * own, the indexer adds such a Color setting the first time its name is used and loads its saved
 * value, so the colour is there again after the next start.
 */
using System.Configuration;
using System.Drawing;

namespace AlvaVex.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private readonly LocalFileSettingsProvider _anbieter = new LocalFileSettingsProvider();

        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        private Settings()
        {
            _anbieter.Initialize("LocalFileSettingsProvider", null);
            Providers.Add(_anbieter);
        }

        public override object this[string propertyName]
        {
            get
            {
                ErgaenzeEinstellung(propertyName);
                return base[propertyName];
            }
            set
            {
                ErgaenzeEinstellung(propertyName);
                base[propertyName] = value;
            }
        }

        private void ErgaenzeEinstellung(string name)
        {
            if (Properties[name] != null)
            {
                return;
            }

            SettingsProperty einstellung = new SettingsProperty(name)
            {
                PropertyType = typeof(Color),
                Provider = _anbieter,
                SerializeAs = SettingsSerializeAs.String
            };
            einstellung.Attributes.Add(typeof(UserScopedSettingAttribute), new UserScopedSettingAttribute());
            Properties.Add(einstellung);
            PropertyValues.Add(_anbieter.GetPropertyValues(Context, new SettingsPropertyCollection { einstellung })[name]);
        }
    }
}
