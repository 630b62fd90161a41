#!/bin/sh
touch /tmp/AddInHost.chat
