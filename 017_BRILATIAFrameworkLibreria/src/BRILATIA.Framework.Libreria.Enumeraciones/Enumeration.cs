/*
 * Base for enumeration classes: subclasses pass an int value and a name, both fixed after
 * construction, and ToString returns the name.
 */
namespace BRILATIA.Framework.Libreria.Enumeraciones
{
    public abstract class Enumeration
    {
        protected Enumeration(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public int Value { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
