/*
 * Pushes each distributed record event to the SignalR clients subscribed to the event's device
 * number. Events whose server time is five seconds or more behind the local clock are dropped.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.HighFormwork.Records.Dtos;
using Microsoft.AspNetCore.SignalR;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Ics.HighFormwork.EventHandlers;

public class HighFormworkRecordCreateEventHandler: IDistributedEventHandler<HighFormworkRecordEto>, ITransientDependency
{
    private readonly IHubContext<HighFormworkHub> _hubContext;
    public HighFormworkRecordCreateEventHandler(IHubContext<HighFormworkHub> hubContext)
    {
        _hubContext = hubContext;
    }
    
    
    /// <summary>
    /// Only the device's group receives the record. Example: ServerTime 10:00:00 and now 10:00:06
    /// gives 10:00:05, which is not later than now, so nothing is sent.
    /// </summary>
    public Task HandleEventAsync(HighFormworkRecordEto eventData)
    {
        //通过组来实现一对多发送
        if(eventData.ServerTime.AddSeconds(5)>DateTime.Now)
        _hubContext.Clients.Group(eventData.DeviceNo).SendAsync("ReceiveHighFormworkRecord", eventData);
        
        return Task.CompletedTask;
    }
}
