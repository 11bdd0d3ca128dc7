/*
 * Answers the request with one fixed reply that ignores the incoming data and the user: an
 * integer, a URL string and two long constant texts.
 */
namespace Chop.Game.Messages.Incoming.Users
{
    class GetMOTDEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            // Unlike the other handlers, this one writes into the client's shared Response buffer,
            // started here with code 810, and not into a new ResponseBuilder. Init must come
            // before the appends and SendResponse after them, or the fields end up in the wrong
            // message or are never sent.
            client.Response.Init(810);
            client.Response.AppendInt32(3);
            client.Response.AppendString("http://www.google.no/");
            client.Response.AppendString("Lorem ipsum dolor sit amet, consectetur adipiscing elit. Integer sed scelerisque erat. Morbi hendrerit dolor eget orci interdum feugiat. Nunc quis eros nunc, varius tincidunt lorem. Vestibulum ut augue eu ante dapibus sollicitudin. Vivamus lobortis tempor varius. Aenean vel urna sem, at molestie libero. Nunc euismod eros eget augue lobortis vel facilisis mi hendrerit. Praesent eleifend nulla sed magna porttitor luctus. Aenean nibh elit, congue id porta non, semper sed nisl. Sed fringilla, ligula nec lobortis pharetra, purus elit volutpat ipsum, quis ornare enim ante non metus. Aenean eget laoreet sem. Fusce feugiat lacus et metus facilisis ut molestie leo rhoncus.");
            client.Response.AppendString("Lorem ipsum dolor sit amet, consectetur adipiscing elit. Etiam a libero eros. Class aptent taciti sociosqu ad litora torquent per conubia nostra, per inceptos himenaeos. Cum sociis natoque penatibus et magnis dis parturient montes, nascetur ridiculus mus. Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vivamus euismod neque at enim volutpat fermentum. Aenean sed justo diam. Aliquam erat volutpat. Nunc luctus nisl diam, quis suscipit magna. Quisque bibendum nibh non ipsum mattis mollis. Class aptent taciti sociosqu ad litora torquent per conubia nostra, per inceptos himenaeos. Cras sit amet orci purus. Ut vel erat et lacus imperdiet ultricies ac vel sem.");
            client.SendResponse();
        }
    }
}
