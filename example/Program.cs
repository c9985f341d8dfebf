using ALBELOR.ES;

var store = new EventStore(typeof(ALBELOR.ContextComponents.Shop.BC.Order.Order).Assembly, typeof(Program).Assembly);
Console.WriteLine($"{store.Events.Count} events");
