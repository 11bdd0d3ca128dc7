namespace Chop.Game.Messages.Incoming.sound
{
    partial class GetSoundSettingsComposer: IMessageHandler
    {
    }
}
