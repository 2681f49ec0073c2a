/*
 * A Unity-serializable record of a person's name, surname and gender, with plain get/set
 * properties and a space-joined full name.
 */
using System;
using UnityEngine;

[Serializable]
public class Generality
{
    [SerializeField] private string name;
    [SerializeField] private string surname;
    [SerializeField] private Gender gender;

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

    public string Surname
    {
        get
        {
            return surname;
        }

        set
        {
            surname = value;
        }
    }

    public Gender Gender
    {
        get
        {
            return gender;
        }

        set
        {
            gender = value;
        }
    }

    /// <summary>
    /// String concatenation treats null as empty, so a missing name yields the surname with a
    /// leading space.
    /// </summary>
    public string GetFullName()
    {
        return name + " " + surname;
    }

    public override string ToString()
    {
        return string.Format("[Generality: Name={0}, Surname={1}, Gender={2}]", Name, Surname, Gender);
    }
}
