/*
 * Measures the average ping to several servers by repeating a Unity Ping a fixed number of times
 * per server. SendStart starts the first ping to each server, and Update must then be called
 * repeatedly to collect results, time out slow pings and start the next tries. Once isDoneAll is
 * true, pingResult holds each server's average in milliseconds and minIndex names the fastest.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 複数サーバーへのPingを計測
/// </summary>
public class MultiPing
{
    private int sendCount;
    private int timeOutValue;

    private string[] servers;
    private Ping[] pings;
    /// <summary>
    /// Remaining tries per server; sendTimes holds the TickCount when each current ping started,
    /// and pingResult sums the times until it becomes the average when a server finishes.
    /// </summary>
    public int[] sendCounts { get; private set; }
    public int[] sendTimes { get; private set; }
    public int[] pingResult { get; private set; }

    /// <summary>
    /// すべての通信が終了したらtrue
    /// </summary>
    public bool isDoneAll
    {
        get
        {
            if (sendCounts == null)
            {
                return false;
            }
            for(int i = 0 ; i < sendCounts.Length; i++)
            {
                if (sendCounts[i] > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// タイムアウトならtrue
    /// </summary>
    public bool isTimeOut
    {
        get
        {
            // True when every server has finished and even the best average is at or above the
            // timeout.
            if (isDoneAll)
            {
                if (pingResult.Min() >= timeOutValue)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 最小値を記録したIPアドレスのインデックスを取得
    /// </summary>
    public int minIndex
    {
        get
        {
            // Ties go to the lowest index; pingResult exists only after SendStart.
            int min = pingResult.Min();
            for (int i = 0; i < pingResult.Length; i++ )
            {
                if (pingResult[i] == min)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public MultiPing()
    {
        servers = null;
        pings = null;
    }
    
    public bool SendStart(string[] serverAddresses, int number, int timeOut)
    {
        if (number == 0)
        {
            return false;
        }

        if (serverAddresses == null)
        {
            return false;
        }

        if(serverAddresses.Length == 0)
        {
            return false;
        }

        sendCount = number;
        timeOutValue = timeOut;

        // サーバアドレスを記録して配列を展開
        servers = new string[serverAddresses.Length];
        // The addresses are copied, so later changes to the caller's array do not affect resends.
        serverAddresses.CopyTo(servers, 0);

        pings = new Ping[servers.Length];
        pingResult = new int[servers.Length];
        sendCounts = new int[servers.Length];
        sendTimes = new int[servers.Length];

        for (int i = 0; i < servers.Length; i++ )
        {
            // 通信
            pings[i] = new Ping(servers[i]);

            // 結果記録変数を初期化
            pingResult[i] = 0;

            // 試行回数記録
            sendCounts[i] = sendCount;

            // 試行時間記録
            sendTimes[i] = System.Environment.TickCount;
        }

        return true;
    }

    public bool Update()
    {
        if (pings == null)
        {
            return false;
        }

        if (pings.Length == 0)
        {
            return false;
        }
        
        // Environment.TickCount is in milliseconds, the unit used for the timeout and the ping
        // times.
        int nowTime = System.Environment.TickCount;
        {
            bool isResult;
            for (int i = 0; i < pings.Length; i++)
            {
                isResult = false;

                // A finished ping adds its time; one still running past timeOutValue since it
                // started adds timeOutValue instead, so a lost reply counts as the timeout value.
                if (sendCounts[i] > 0)
                {
                    // 通信が終了したか
                    if (pings[i].isDone)
                    {
                        // 時間を記録
                        pingResult[i] += pings[i].time;
                        isResult = true;
                    }

                    // 通信が終了せず規定時間を超過した場合
                    if (isResult == false && nowTime > (sendTimes[i] + timeOutValue))
                    {
                        // タイムアウトさせる
                        pingResult[i] += timeOutValue;
                        isResult = true;
                    }

                    // 通信終了か、タイムアウトしたので記録残り回数を減算
                    if (isResult)
                    {
                        // 試行回数を減らす
                        sendCounts[i]--;

                        if (sendCounts[i] > 0)
                        {
                            // 再送信
                            pings[i] = new Ping(servers[i]);
                            // The next try is timed from this update.
                            sendTimes[i] = nowTime;
                        }
                        else
                        {
                            // Example: tries of 40 ms and 60 ms plus one timeout of 500 sum to 600
                            // and average 200.
                            pingResult[i] /= sendCount;
                            pings[i] = null;
                        }
                    }
                }
            }
        }
        
        return true;
    }
}
