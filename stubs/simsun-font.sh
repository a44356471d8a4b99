#!/bin/sh
# Stand-in for the Windows font SimSun (Fonts\SIMSUN.TTC), which the stamper loads by a Windows
# path that Linux reads as the file "\..\Fonts\SIMSUN.TTC" in the working folder. Links Debian's
# fonts-arphic-uming, a Song/Ming TTC like SimSun, under that name into folder $1 (default: here).
ln -sf /usr/share/fonts/truetype/arphic/uming.ttc "${1:-.}/\\..\\Fonts\\SIMSUN.TTC"
