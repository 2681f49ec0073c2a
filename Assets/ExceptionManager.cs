/*
 * Keeps one persistent instance that appends each Error and Exception log message to a log file
 * under the persistent path. Each line holds a timestamp, the message type, the message and its
 * stack trace. Awake opens the writer in append mode with AutoFlush, so every line reaches the
 * file at once. OnDestroy unsubscribes and closes the writer.
 */
using System;
using System.IO;
using UnityEngine;

public class ExceptionManager : MonoBehaviour
{
    private static ExceptionManager instance;
    private StreamWriter m_Writer = null;

    private const string EXCEPTIONS_FILENAME = "DL2_Errors.log";

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        Application.logMessageReceived += HandleException;

        m_Writer = new StreamWriter(SaveService.GetPersistentPath(EXCEPTIONS_FILENAME), true);
        m_Writer.AutoFlush = true;
    }

    void HandleException(string condition, string stackTrace, LogType type)
    {
        //write only exceptions, errors
        if (type == LogType.Exception || type == LogType.Error)
        {
            m_Writer.WriteLine("{0:yyyyMMddHHmmss} - {1}: {2}\n{3}", DateTime.Now, type, condition, stackTrace);
        }
    }

    /// <summary>
    /// A duplicate destroyed in Awake never opened a writer, so this check also stops it from
    /// touching the handler or the open file.
    /// </summary>
    void OnDestroy()
    {
        if (m_Writer != null)
        {
            Application.logMessageReceived -= HandleException;
            m_Writer.Close();

            Debug.Log("Exception Handler file was closed");
        }
    }
}
