/*
 * Starts the host on a real port and connects a SignalR client to the high-formwork hub. It
 * registers device A, then B and C, and sends a heartbeat for B. It then feeds three records
 * straight into the server's event handler.
 */
using System.Threading.Channels;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Xunit;
using Zalvotia.Ics.HighFormwork.Records.Dtos;

namespace Zalvotia.Ics.HighFormwork;

public class HighFormworkHubTests
{
    [Fact(Timeout = 10000)]
    public async Task Pushes_fresh_records_to_registered_devices()
    {
        await using var factory = new WebApplicationFactory<Program>();
        factory.UseKestrel(0);
        factory.StartServer();
        // Both callbacks write into one unbounded channel, so the reads below see messages in
        // arrival order.
        var received = Channel.CreateUnbounded<string>();
        await using var connection = new HubConnectionBuilder().WithUrl(factory.ClientOptions.BaseAddress + "ics-hubs/high-formwork").Build();
        connection.On<object>("ReceiveHighFormwork", _ => received.Writer.TryWrite("connected"));
        connection.On<HighFormworkRecordEto>("ReceiveHighFormworkRecord", e => received.Writer.TryWrite(e.DeviceNo));
        await connection.StartAsync();
        await connection.InvokeAsync("Register", new[] { "A" });
        await connection.InvokeAsync("Register", new[] { "B", "C" });
        await connection.InvokeAsync("Heartbeat", "B");
        Task Handle(string deviceNo, int age) => factory.Services.GetRequiredService<IDistributedEventHandler<HighFormworkRecordEto>>().HandleEventAsync(new HighFormworkRecordEto { DeviceNo = deviceNo, ServerTime = DateTime.Now.AddSeconds(-age) });
        await Handle("A", 0);
        // B's record is backdated six seconds through ServerTime; A's and C's are stamped now.
        await Handle("B", 6);
        await Handle("C", 0);
        // No record for A or B may arrive before the callback and C's record.
        Assert.Equal("connected", await received.Reader.ReadAsync());
        Assert.Equal("C", await received.Reader.ReadAsync());
    }
}
