/*
 * A game system holding a settable language code, with an abstract Show(bool) for subclasses to
 * define.
 */
using Norvelix.Core;

namespace Norvelix.Locale
{
    public abstract class LocalizationManager : GameSystem
    {
        public string Lang { get; set; }

        public abstract void Show(bool flag);
    }
}
