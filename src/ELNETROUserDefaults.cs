/*
 * Keeps a process-wide key/value store backed by a plist-format file under Unity's persistent data
 * path. The first access to standardUserDefaults creates the single instance and loads that file
 * into a shared static Hashtable, or starts empty when no file exists. After that, reads and
 * writes touch only the in-memory table. Nothing reaches disk until synchronize writes the whole
 * table back.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ELNETROUserDefaults
{
    static private ELNETROUserDefaults _instance = null;
    static private Hashtable _data = null;
    static private string ext = ".dat";
    static private string userDefaultsFilePath = UnityEngine.Application.persistentDataPath + "/userdefaults" + ext;

    static public ELNETROUserDefaults standardUserDefaults
    {
        get { 
            if (_instance != null)
            {
                return _instance;
            }

            _instance = new ELNETROUserDefaults();

            if (File.Exists(userDefaultsFilePath))
            {
                string text = File.ReadAllText(userDefaultsFilePath);
                if (text != null)
                {
                    _data = new Hashtable();
                    PListManager.ParsePListFile(text, ref _data, false, false);
                }
                else
                {
                    _data = new Hashtable();
                }
            }
            else // new run, or file was deleted ?
            {
                _data = new Hashtable();
            }

            return _instance;                
        }
    }

	public object objectForKey(string keyName)
	{
        if (_data != null)
        {
            return _data[keyName];
        }

        return null;
	}

	/// <summary>
	/// A key that already holds a non-null value is overwritten in place; otherwise the table is
	/// created if it is missing and the pair is added.
	/// </summary>
	public void setObjectForKey(string keyName, object obj)
	{
        if (objectForKey(keyName) != null)
        {
            _data[keyName] = obj;
        }
        else
        {
            if (_data == null)
            {
                _data = new Hashtable();
            }

            _data.Add(keyName, obj);
        }
	}

	public void removeObjectForKey(string keyName)
	{
        if (_data != null)
        {
            _data.Remove(keyName);
        }
	}

	/// <summary>
	/// Only the in-memory table is emptied; the file keeps its old contents until synchronize runs.
	/// </summary>
	public void clearUserDefaults()
	{
        _data =  new Hashtable();
	}

	public void synchronize()
	{
        PListManager.SavePlistToFile(userDefaultsFilePath, _data, false, false);
	}
}
