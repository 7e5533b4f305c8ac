/*
 * Describes a direct-mail state as a name, a WPF Color and an optional action text. ToString
 * returns the name, so a list that shows the object as text shows that name.
 */
using System.Windows.Media;

namespace VELNOZO.CRM.Service.Contracts.Workflow
{
    public class DirectMailState
    {
        public string Name { get; set; }
        public Color Colour { get; set; }
        public string ActionRequired { get; set; }

        public DirectMailState(string name, Color colour, string actionRequired)
        {
            Name = name;
            Colour = colour;
            ActionRequired = actionRequired;
        }

        /// <summary>
        /// This overload leaves ActionRequired null.
        /// </summary>
        public DirectMailState(string name, Color colour)
        {
            Name = name;
            Colour = colour;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
