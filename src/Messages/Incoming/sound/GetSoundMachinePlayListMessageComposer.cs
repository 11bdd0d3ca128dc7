namespace Chop.Game.Messages.Incoming.sound
{
    partial class GetSoundMachinePlayListMessageComposer: IMessageHandler
    {
    }
}
