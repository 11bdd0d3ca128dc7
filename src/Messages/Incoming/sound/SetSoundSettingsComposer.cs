namespace Chop.Game.Messages.Incoming.sound
{
    partial class SetSoundSettingsComposer: IMessageHandler
    {
    }
}
