/*
 * Defines three user types that hold the same Name and Grade data. UserList and UserOC only store
 * values, so changes to them notify no one. UserNPC raises PropertyChanged from each setter with
 * the property's name, so a listener can tell which value changed.
 */
using System.ComponentModel;

namespace SLListVsObservableCollection
{
    public class UserList
    {
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private int grade = 0;
        public int Grade
        {
            get
            {
                return grade;
            }
            set
            {
                grade = value;
            }
        }
    }

    public class UserOC
    {
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private int grade = 0;
        public int Grade
        {
            get
            {
                return grade;
            }
            set
            {
                grade = value;
            }
        }
    }

    /// <summary>
    /// Both setters raise the event on every assignment, even when the new value equals the old
    /// one.
    /// </summary>
    public class UserNPC: INotifyPropertyChanged
    {
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            
            set
            {
                name = value;
                onPropertyChanged(this, "Name");
            }
        }

        /// <summary>
        /// This field is public, so assigning it directly changes Grade without raising
        /// PropertyChanged.
        /// </summary>
        public int grade = 0;

        public int Grade
        {
            get
            {
                return grade;
            }
            set
            {
                grade = value;
                onPropertyChanged(this, "Grade");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the null check makes raising a no-op.
        /// </summary>
        private void onPropertyChanged(object sender, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
