/*
 * Lets a connection subscribe to devices by joining one SignalR group per device number, which is
 * the group the record event handler sends to. A static dictionary keyed by connection id holds
 * each connection's current list. Registering again or disconnecting uses that list to leave the
 * old groups first.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Volo.Abp.AspNetCore.SignalR;

namespace Zalvotia.Ics.HighFormwork;

public class HighFormworkHub: AbpHub
{
    public override async Task OnConnectedAsync()
    {
        await base.OnConnectedAsync();
        // Every new connection triggers a broadcast of the server's local time to all connected
        // clients, not only to the new one.
        await Clients.All.SendAsync("ReceiveHighFormwork", new { time = DateTime.Now.ToString() });
    }
    
    
    public override async Task OnDisconnectedAsync(Exception exception)
    {
        // The groups must be left before the cache entry is removed, because ClearGroupAsync reads
        // the device list from that entry.
        await ClearGroupAsync();
        _cache.TryRemove(Context.ConnectionId, out _);
        await base.OnDisconnectedAsync(exception);
    }
    
    
    //订阅上下文，内存存储
    static ConcurrentDictionary<string , string[]> _cache = new();
    
    private async Task ClearGroupAsync()
    {
        if (_cache.TryGetValue(Context.ConnectionId, out var deviceNos) && deviceNos != null && deviceNos.Length>0)
        {
            foreach (var deviceNo in deviceNos)
            {
                await Groups.RemoveFromGroupAsync(Context.ConnectionId, deviceNo);
            }
        }
       
    }
    
    
    public Task Heartbeat(string deviceNo)
    {
        return Task.CompletedTask;
    }
    
    
    /// <summary>
    /// 订阅设备
    /// </summary>
    public async Task Register(string[] deviceNos)
    {
        //先清除已经注册的
        await ClearGroupAsync();
        
        //通过组来实现多端
        foreach (var deviceNo in deviceNos)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, deviceNo);
        }
        // This replaces any earlier list, so the next Register or disconnect clears exactly these
        // groups.
        _cache.AddOrUpdate(Context.ConnectionId, deviceNos, (_, _) => deviceNos);

    }
}
