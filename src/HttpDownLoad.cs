/*
 * Streams one HTTP response into a file on a background thread in 8192-byte reads, while other
 * threads poll progress and isDone and may stop it through Close. Run blocks on HttpClient's tasks
 * with Result, which is why it gets a thread of its own. On success it sets progress to 1 and
 * isDone before calling back. Any exception, including one thrown by callBack, is logged instead.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

using UnityEngine;

/// <summary>
/// Downloads one file over HTTP on its own thread into savePath/fileName. progress (0..1) and isDone
/// follow the download; callBack runs on that thread once the file is whole.
/// </summary>
public class HttpDownLoad {
    public float progress { get; private set; }
    public bool isDone { get; private set; }
    /// <summary>
    /// volatile, so the download thread sees Close's write on its next read.
    /// </summary>
    private volatile bool isStop;

    public void DownLoad(string url, string savePath, string fileName, Action callBack, System.Threading.ThreadPriority threadPriority)
    {
        // Reset before the thread starts, so a reused instance reads as not done straight away.
        isStop = false;
        isDone = false;
        progress = 0;
        var thread = new Thread(() => Run(url, Path.Combine(savePath, fileName), callBack));
        thread.IsBackground = true;
        thread.Priority = threadPriority;
        thread.Start();
    }

    void Run(string url, string filePath, Action callBack)
    {
        try
        {
            using (var client = new HttpClient())
            using (HttpResponseMessage response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
            {
                response.EnsureSuccessStatusCode();
                // -1 when the server sends no length; progress then stays 0 until the end. With a
                // length, 1000 of 4000 bytes gives 0.25.
                long total = response.Content.Headers.ContentLength ?? -1;
                using (Stream input = response.Content.ReadAsStreamAsync().Result)
                using (FileStream output = new FileStream(filePath, FileMode.Create))
                {
                    byte[] buffer = new byte[8192];
                    long read = 0;
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // A stopped download returns without setting isDone or calling back, and
                        // the partial file stays on disk.
                        if (isStop) return;
                        output.Write(buffer, 0, n);
                        read += n;
                        if (total > 0) progress = (float)read / total;
                    }
                }
            }
            progress = 1;
            isDone = true;
            callBack();
        }
        catch (Exception e)
        {
            Debug.LogError("download failed: " + url + " " + e.Message);
        }
    }

    /// <summary>Stops a download under way.</summary>
    public void Close()
    {
        isStop = true;
    }
}
