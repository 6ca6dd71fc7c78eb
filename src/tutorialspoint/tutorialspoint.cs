/*
 * Holds a code, name and age through plain properties and prints them in ToString; TestClass fills
 * one in Start, logs it, raises the age by one and logs it again.
 */
using UnityEngine;

namespace tutorialspoint
{
    class Student
    {
        /// <summary>
        /// Defaults kept until set, so a new Student prints "Code = N.A, Name = not known, Age =
        /// 0".
        /// </summary>
        private string code = "N.A";
        private string name = "not known";
        private int age = 0;

        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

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

        public int Age
        {
            get
            {
                return age;
            }
            set
            {
                age = value;
            }
        }

        public override string ToString()
        {
            return "Code = " + Code + ", Name = " + Name + ", Age = " + Age;
        }
    }

    public class TestClass : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            Student s = new Student();

            s.Code = "001";
            s.Name = "Zara";
            s.Age = 9;
            // The string is concatenated, not formatted, so "{0}" stays in the text: "Student
            // Info: {0}Code = 001, Name = Zara, Age = 9".
            Debug.Log("Student Info: {0}" + s);

            //Increase age
            s.Age += 1;
            // The increment reads Age and sets it again, so this log shows Age = 10.
            Debug.Log("Student Info: {0}" + s);
        }
    }
}
